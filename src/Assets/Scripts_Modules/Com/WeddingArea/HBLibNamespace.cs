namespace HBLib
{
  /// <summary>
  /// WeddingAreaCase names the namespace HBLib; none of its members is called, so it holds this marker only.
  /// </summary>
  internal static class HBLibNamespace
  {
  }
}
