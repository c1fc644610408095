// Stand-in for DOTween's path namespace (DG.Tweening.Plugins.Core.PathCore; the DOTween package is not here).
// MultiSkyProperty.cs names it in a `using` but uses nothing from it; another assembly sees a namespace only
// when a type is declared in it, hence this empty one.
namespace DG.Tweening.Plugins.Core.PathCore
{
  internal static class PathNamespace
  {
  }
}
