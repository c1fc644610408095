/*
 * Holds a thing's material and its LOD materials so that a shader value is set on all of them at
 * once: each protected setter walks Materials() and applies the same name and value to every
 * material it yields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thing's material and the same material of its lower LOD levels: a value set is set on all of them.
/// </summary>
public class MaterialPropertyBase
{
  private Material m_Material;
  private List<Material> m_Lods = new List<Material>();

  public MaterialPropertyBase( Material material )
  {
    m_Material = material;
  }

  public Material material
  {
    get
    {
      return m_Material;
    }
  }

  public void AddLod( Material lod )
  {
    m_Lods.Add( lod );
  }

  public bool IsValid()
  {
    return m_Material != null;
  }

  /// <summary>
  /// The main material comes first; LOD materials that compare equal to null, such as destroyed
  /// ones, are skipped.
  /// </summary>
  private IEnumerable<Material> Materials()
  {
    yield return m_Material;
    foreach( var lod in m_Lods )
    {
      if( lod != null )
      {
        yield return lod;
      }
    }
  }

  protected void SetInt( string name , int value )
  {
    foreach( var material in Materials() )
    {
      material.SetInt( name , value );
    }
  }

  /// <summary>
  /// One flag turns the keyword on or off on every material, so all LOD levels show the same
  /// variant.
  /// </summary>
  protected void SetKeyword( string keyword , bool enable )
  {
    foreach( var material in Materials() )
    {
      if( enable )
      {
        material.EnableKeyword( keyword );
      }
      else
      {
        material.DisableKeyword( keyword );
      }
    }
  }

  protected void SetFloat( string name , float value )
  {
    foreach( var material in Materials() )
    {
      material.SetFloat( name , value );
    }
  }

  protected void SetColor( string name , Color value )
  {
    foreach( var material in Materials() )
    {
      material.SetColor( name , value );
    }
  }

  protected void SetVector( string name , Vector4 value )
  {
    foreach( var material in Materials() )
    {
      material.SetVector( name , value );
    }
  }
}
