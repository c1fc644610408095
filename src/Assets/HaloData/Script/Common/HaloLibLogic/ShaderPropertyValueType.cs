/// <summary>
/// The kind of value a Halo shader property holds.
/// </summary>
public enum ShaderPropertyValueType
{
  Int = 0,
  Float = 1,
  Color = 2,
  Vector4 = 3,
}
