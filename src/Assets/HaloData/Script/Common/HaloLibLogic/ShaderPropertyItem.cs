/// <summary>
/// A property's value on one material. OpenDefaultValue is the value the thing came with, so a case saves only what was changed;
/// IsOpen says whether the property is open for editing.
/// </summary>
public class ShaderPropertyItem
{
  public ShaderPropertyItem( ShaderPropertyBase baseProperty , object value )
  {
    BaseProperty = baseProperty;
    Value = value;
    OpenDefaultValue = value;
    IsOpen = baseProperty.ShaderOpen != ShaderPropertyOpen.Customed;
  }

  public ShaderPropertyBase BaseProperty { get; private set; }

  public object Value { get; set; }

  public object OpenDefaultValue { get; set; }

  public bool IsOpen { get; set; }
}
