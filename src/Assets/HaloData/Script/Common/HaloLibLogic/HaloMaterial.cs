/*
 * Wraps a Unity Material with a tree of shader properties: a list of groups, each holding a parent
 * ShaderPropertyItem and child items. Callers look items up by name. SetProperty records the value
 * on the item and, when the base class reports the material valid, pushes it to the material
 * through the base setter chosen by the item's value type. SetPropertyOpen only changes an item's
 * IsOpen flag and never touches the material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HaloMaterial : MaterialPropertyBase
{
  public HaloMaterial( Material material )
    : base( material )
  {
  }

  public const string Use_Emiss = "use_Emiss";

  private bool m_UseEmiss = false;

  public bool useEmiss
  {
    get
    {
      return m_UseEmiss;
    }
    set
    {
      m_UseEmiss = value;
    }
  }

  private List< ShaderPropertyGroup > m_ShaderGroupList = new List<ShaderPropertyGroup>();

  public List< ShaderPropertyGroup > ShaderGroupList
  {
    get
    {
      return m_ShaderGroupList;
    }
  }

  /// <summary>
  /// Returns the first item whose ByName equals name, scanning groups in list order and checking
  /// each group's parent before its children. A matching parent wins and its children are not
  /// scanned. Returns null when nothing matches or the list is empty.
  /// </summary>
  public ShaderPropertyItem GetPropertyItem( string name )
  {
    ShaderPropertyItem propertyItem = null;
    foreach ( var propertyGroup in m_ShaderGroupList )
    {
      if( propertyGroup.Property.BaseProperty.ByName == name )
      {
        propertyItem = propertyGroup.Property;
      }
      if( propertyItem == null )
      {
        foreach ( var property in propertyGroup.childs )
        {
          if( property.BaseProperty.ByName == name )
          {
            propertyItem = property;
            break;
          }
        }
      }
      if( propertyItem != null )
      {
        break;
      }
    }
    return propertyItem;
  }

  public void SetPropertyOpen( string name , bool isOpen )
  {
    ShaderPropertyItem item = GetPropertyItem( name );
    // An unknown name makes this a silent no-op.
    if( item != null )
    {
      item.IsOpen = isOpen;
    }
  }

  public void SetProperty( string name , object value , bool isOpenDefault = false , bool isChangeValue = true )
  {
    ShaderPropertyItem item = GetPropertyItem( name );
    if( item != null )
    {
      // With isChangeValue false the item keeps its old Value, yet the passed value is still
      // written to the material below. isOpenDefault is ignored in that case.
      if( isChangeValue )
      {
        item.Value = value;
        if( isOpenDefault )
        {
          item.OpenDefaultValue = value;
        }
      }
      if ( IsValid() )
      {
        if( item.BaseProperty.ShaderType == ShaderPropertyType.Keyword ||
          item.BaseProperty.ShaderType == ShaderPropertyType.Shader )
        {
          // These casts unbox, so value must be boxed as exactly the ValueType's type: a boxed int
          // for a Float item throws InvalidCastException.
          if( item.BaseProperty.ValueType == ShaderPropertyValueType.Int )
          {
            SetInt( item.BaseProperty.SelfName , (int)value );
            if( item.BaseProperty.ShaderType == ShaderPropertyType.Keyword )
            {
              // Any nonzero int enables the keyword, so 2 turns it on just as 1 does.
              if( (int)value == 0 )
              {
                SetKeyword( item.BaseProperty.SelfName , false );
              }
              else
              {
                SetKeyword( item.BaseProperty.SelfName , true );
              }
            }
          }
          else if( item.BaseProperty.ValueType == ShaderPropertyValueType.Float )
          {
            SetFloat( item.BaseProperty.SelfName , (float)value );
          }
          else if( item.BaseProperty.ValueType == ShaderPropertyValueType.Color )
          {
            SetColor( item.BaseProperty.SelfName , (Color)value );
          }
          else if( item.BaseProperty.ValueType == ShaderPropertyValueType.Vector4 )
          {
            SetVector( item.BaseProperty.SelfName , (Vector4)value );
          }
        }
      }
    }
  }
}
