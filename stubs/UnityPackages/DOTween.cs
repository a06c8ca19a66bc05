// Stand-in for the DOTween package: src only imports its namespace.
namespace DG.Tweening
{
    public static class DOTween { }
}
