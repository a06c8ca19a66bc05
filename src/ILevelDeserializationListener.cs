/// <summary>
/// Callbacks announcing that a whole level, or one object, finished deserializing.
/// </summary>
public interface ILevelDeserializationListener
{
    void OnLevelDeserialized();

    void OnObjectDeserialized();
}
