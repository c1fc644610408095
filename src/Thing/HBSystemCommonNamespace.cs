namespace HBSystem.Common
{
    /// <summary>
    /// ThingObject names the namespace HBSystem.Common; none of its members is called, so it holds this marker only.
    /// </summary>
    internal static class HBSystemCommonNamespace
    {
    }
}
