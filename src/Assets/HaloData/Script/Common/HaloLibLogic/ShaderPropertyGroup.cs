using System.Collections.Generic;

/// <summary>
/// A group's values on one material: the heading's value (1: the group is on) and its properties' values.
/// </summary>
public class ShaderPropertyGroup
{
  public ShaderPropertyGroup( ShaderPropertyItem property )
  {
    Property = property;
  }

  public ShaderPropertyItem Property { get; private set; }

  public List<ShaderPropertyItem> childs = new List<ShaderPropertyItem>();

  public ShaderPropertyGroup Clone()
  {
    var group = new ShaderPropertyGroup( CloneItem( Property ) );
    foreach( var item in childs )
    {
      group.childs.Add( CloneItem( item ) );
    }
    return group;
  }

  private static ShaderPropertyItem CloneItem( ShaderPropertyItem item )
  {
    var clone = new ShaderPropertyItem( item.BaseProperty , item.Value );
    clone.OpenDefaultValue = item.OpenDefaultValue;
    clone.IsOpen = item.IsOpen;
    return clone;
  }
}
