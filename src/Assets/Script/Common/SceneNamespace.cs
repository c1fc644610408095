namespace Scene
{
    /// <summary>
    /// LoadingProgress names the namespace Scene; none of its members is called, so it holds this marker only.
    /// </summary>
    internal static class SceneNamespace
    {
    }
}
