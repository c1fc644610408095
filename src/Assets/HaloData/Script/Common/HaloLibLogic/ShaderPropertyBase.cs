/// <summary>
/// One Halo shader property: its name in the shader (SelfName) and in the case file (ByName), its kind and value type.
/// </summary>
public class ShaderPropertyBase
{
  public ShaderPropertyBase( string byName , string selfName , ShaderPropertyType shaderType , ShaderPropertyValueType valueType ,
    ShaderPropertyOpen shaderOpen = ShaderPropertyOpen.Default )
  {
    ByName = byName;
    SelfName = selfName;
    ShaderType = shaderType;
    ValueType = valueType;
    ShaderOpen = shaderOpen;
  }

  public string ByName { get; private set; }

  public string SelfName { get; private set; }

  public ShaderPropertyType ShaderType { get; private set; }

  public ShaderPropertyValueType ValueType { get; private set; }

  public ShaderPropertyOpen ShaderOpen { get; private set; }
}
