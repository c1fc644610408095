namespace MeldeLix
{
  /// <summary>
  /// MyGlobal and MyWebRequest name the namespace MeldeLix; none of its members is called, so it holds this marker only.
  /// </summary>
  internal static class MeldeLixNamespace
  {
  }
}
