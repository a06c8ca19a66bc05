// Namespaces that files import and take nothing from.
namespace Gundalf { internal static class NamespacePlaceholder { } }
namespace GundalfLoading { internal static class NamespacePlaceholder { } }
namespace GundalfProto { internal static class NamespacePlaceholder { } }
namespace GundalfProtoLoader { internal static class NamespacePlaceholder { } }
namespace Gameplay { internal static class NamespacePlaceholder { } }
namespace EventSystems { internal static class NamespacePlaceholder { } }
namespace Assets.Code { internal static class NamespacePlaceholder { } }
namespace GameStats { internal static class NamespacePlaceholder { } }
namespace LevelLogic { internal static class NamespacePlaceholder { } }
namespace LevelEditor.Serialization { internal static class NamespacePlaceholder { } }
namespace Game.AbilityActions { internal static class NamespacePlaceholder { } }
namespace TordeRel.Persistence { internal static class NamespacePlaceholder { } }
