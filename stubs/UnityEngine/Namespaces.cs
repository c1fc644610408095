// Stand-ins for Unity namespaces that the scripts name in `using` lines only (Unity is not here): each holds one
// Unity type so that the namespace exists.
namespace UnityEngine.Rendering
{
  public enum ShadowCastingMode
  {
    Off = 0,
    On = 1,
  }
}

namespace UnityEngine.Assertions
{
  public static class Assert
  {
  }
}
