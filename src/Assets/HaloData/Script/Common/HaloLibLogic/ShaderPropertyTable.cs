/*
 * Builds and serves the static table of editable Halo shader properties. InitShaderProperty fills
 * it and must run before any lookup. AddGroup keeps each group in order and indexes its heading
 * and child properties by their case-file name, so a property can be reached either by group index
 * or by name.
 */
using System.Collections.Generic;

/// <summary>
/// The table of the Halo shaders' editable properties, in groups: the base values, emission (keyword Use_Emiss) and the detail
/// texture's tiling (keyword Use_Detail). A material belongs to it when its shader is one of the "Halo/" shaders.
/// </summary>
public static class ShaderPropertyTable
{
  private const string HaloShaderPrefix = "Halo/";

  private static List<ShaderPropertyBaseGroup> m_HaloGroups = new List<ShaderPropertyBaseGroup>();
  private static Dictionary<string , ShaderPropertyBase> m_Properties = new Dictionary<string , ShaderPropertyBase>();

  public static void InitShaderProperty()
  {
    // Clearing first makes a second call rebuild the table instead of doubling the groups.
    m_HaloGroups.Clear();
    m_Properties.Clear();
    AddGroup( new ShaderPropertyBaseGroup(
      new ShaderPropertyBase( "base" , string.Empty , ShaderPropertyType.BaseGroup , ShaderPropertyValueType.Int ) ,
      new ShaderPropertyBase( "color" , "_Color" , ShaderPropertyType.Shader , ShaderPropertyValueType.Color ) ,
      new ShaderPropertyBase( "metallic" , "_Metallic" , ShaderPropertyType.Shader , ShaderPropertyValueType.Float ) ,
      new ShaderPropertyBase( "smooth" , "_Glossiness" , ShaderPropertyType.Shader , ShaderPropertyValueType.Float ) ) );
    // emissPower is Customed, so a ShaderPropertyItem made for it starts with IsOpen false.
    AddGroup( new ShaderPropertyBaseGroup(
      new ShaderPropertyBase( HaloMaterial.Use_Emiss , "Use_Emiss" , ShaderPropertyType.Keyword , ShaderPropertyValueType.Int ) ,
      new ShaderPropertyBase( "emissColor" , "_EmissionColor" , ShaderPropertyType.Shader , ShaderPropertyValueType.Color ) ,
      new ShaderPropertyBase( "emissPower" , "_EmissionPower" , ShaderPropertyType.Shader , ShaderPropertyValueType.Float ,
        ShaderPropertyOpen.Customed ) ) );
    AddGroup( new ShaderPropertyBaseGroup(
      new ShaderPropertyBase( "use_Detail" , "Use_Detail" , ShaderPropertyType.Keyword , ShaderPropertyValueType.Int ) ,
      new ShaderPropertyBase( "tiling" , "_Tiling" , ShaderPropertyType.Shader , ShaderPropertyValueType.Vector4 ) ) );
  }

  private static void AddGroup( ShaderPropertyBaseGroup group )
  {
    m_HaloGroups.Add( group );
    // The indexer overwrites, so a name used twice maps to the property added last.
    m_Properties[group.BaseProperty.ByName] = group.BaseProperty;
    foreach( var property in group.childs )
    {
      m_Properties[property.ByName] = property;
    }
  }

  public static bool BelongToHaloShader( string shaderName )
  {
    // "Halo/Lit" gives true; "Standard", an empty name or null gives false.
    return !string.IsNullOrEmpty( shaderName ) && shaderName.StartsWith( HaloShaderPrefix );
  }

  public static int GetHaloGroupNums()
  {
    return m_HaloGroups.Count;
  }

  public static ShaderPropertyBaseGroup GetHaloGroup( int index )
  {
    // index runs from 0 to GetHaloGroupNums() - 1; outside that range the list throws.
    return m_HaloGroups[index];
  }

  //null when the name is not in the table
  public static ShaderPropertyBase GetShaderProperty( string byName )
  {
    ShaderPropertyBase property;
    return m_Properties.TryGetValue( byName , out property ) ? property : null;
  }
}
