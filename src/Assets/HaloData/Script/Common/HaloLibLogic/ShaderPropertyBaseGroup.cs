using System.Collections.Generic;

/// <summary>
/// A group of the Halo shader table: its heading property (on/off switch of the group) and the properties under it.
/// </summary>
public class ShaderPropertyBaseGroup
{
  public ShaderPropertyBaseGroup( ShaderPropertyBase baseProperty , params ShaderPropertyBase[] childs )
  {
    BaseProperty = baseProperty;
    this.childs = new List<ShaderPropertyBase>( childs );
  }

  public ShaderPropertyBase BaseProperty { get; private set; }

  public List<ShaderPropertyBase> childs;
}
