// Stand-in for UnityEngine.JsonUtility (Unity is not here): hands on to Newtonsoft.Json, public fields only.
namespace UnityEngine
{
  public static class JsonUtility
  {
    public static T FromJson<T>( string json )
    {
      return Newtonsoft.Json.JsonConvert.DeserializeObject<T>( json );
    }
  }
}
