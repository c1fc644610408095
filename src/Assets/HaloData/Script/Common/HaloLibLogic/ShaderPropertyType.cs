/// <summary>
/// What a Halo shader property is: a group heading that is always on (BaseGroup), a group of mask switches (MaskGroup),
/// a shader keyword with its int switch (Keyword), or a plain shader value (Shader).
/// </summary>
public enum ShaderPropertyType
{
  BaseGroup = 0,
  MaskGroup = 1,
  Keyword = 2,
  Shader = 3,
}
