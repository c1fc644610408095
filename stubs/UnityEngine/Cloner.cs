// Not Unity API: Object.Instantiate for the engine stand-in. Copies a hierarchy and its components the way Unity's
// serializer does: public and [SerializeField] fields of serializable types are copied (lists, arrays and
// [Serializable] classes deeply), references into the copied hierarchy point at the copy, and every other field
// keeps the fresh value its initializer gives. The root is named "<name>(Clone)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  internal static class Cloner
  {
    private static Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

    internal static Object Instantiate( Object original , Transform parent )
    {
      if( original == null )
      {
        throw new ArgumentException( "The Object you want to instantiate is null." );
      }
      var go = original as GameObject;
      var comp = original as Component;
      if( go == null && comp == null )
      {
        Object copy;
        if( original is Material )
        {
          copy = new Material( (Material)original );
        }
        else
        {
          copy = (Object)CreateFresh( original.GetType() );
          CopyFields( original , copy , new Dictionary<Object, Object>() );
        }
        copy.name = original.name + "(Clone)";
        return copy;
      }
      GameObject source = go ?? comp.gameObject;
      var objects = new Dictionary<Object, Object>();
      GameObject clone = CloneObjects( source.transform , objects );
      foreach( KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>( objects ) )
      {
        if( pair.Key is Component && !( pair.Key is Transform ) )
        {
          CopyFields( pair.Key , pair.Value , objects );
        }
      }
      clone.name = source.name + "(Clone)";
      Transform t = clone.transform;
      if( parent == null )
      {
        t.m_localPosition = source.transform.position;
        t.m_localRotation = source.transform.rotation;
        Engine.SetAsset( clone , false );
        Engine.AddRoot( clone );
      }
      else
      {
        t.m_parent = parent;
        parent.m_children.Add( t );
        Engine.SetAsset( clone , parent.gameObject.m_isAsset );
      }
      Engine.Arrived( clone );
      return go != null ? clone : objects[comp];
    }

    private static GameObject CloneObjects( Transform source , Dictionary<Object, Object> objects )
    {
      GameObject src = source.gameObject;
      var go = new GameObject( src.name , true , source.GetType() );
      go.m_activeSelf = src.m_activeSelf;
      go.m_layer = src.m_layer;
      go.m_tag = src.m_tag;
      Transform t = go.transform;
      t.m_localPosition = source.m_localPosition;
      t.m_localRotation = source.m_localRotation;
      t.m_localScale = source.m_localScale;
      var rs = source as RectTransform;
      if( rs != null )
      {
        var rt = (RectTransform)t;
        rt.m_anchorMin = rs.m_anchorMin;
        rt.m_anchorMax = rs.m_anchorMax;
        rt.m_pivot = rs.m_pivot;
        rt.m_anchoredPosition = rs.m_anchoredPosition;
        rt.m_sizeDelta = rs.m_sizeDelta;
      }
      objects[src] = go;
      objects[source] = t;
      foreach( Component c in src.m_components )
      {
        if( c is Transform || c.m_destroyed )
        {
          continue;
        }
        var copy = (Component)CreateFresh( c.GetType() );
        copy.m_gameObject = go;
        go.m_components.Add( copy );
        objects[c] = copy;
      }
      foreach( Transform child in source.m_children )
      {
        GameObject childCopy = CloneObjects( child , objects );
        childCopy.transform.m_parent = t;
        t.m_children.Add( childCopy.transform );
      }
      return go;
    }

    private static object CreateFresh( Type type )
    {
      try
      {
        return Activator.CreateInstance( type , true );
      }
      catch( MissingMethodException )
      {
        return System.Runtime.Serialization.FormatterServices.GetUninitializedObject( type );
      }
    }

    private static bool IsEngineType( Type t )
    {
      return t.Assembly == typeof( Object ).Assembly;
    }

    // The fields the serializer keeps, base classes included, down to UnityEngine.Object.
    private static List<FieldInfo> SerializedFields( Type type )
    {
      List<FieldInfo> list;
      if( s_fields.TryGetValue( type , out list ) )
      {
        return list;
      }
      list = new List<FieldInfo>();
      for( Type t = type; t != null && t != typeof( Object ) && t != typeof( object ); t = t.BaseType )
      {
        foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
        {
          if( f.IsNotSerialized || f.IsInitOnly || f.IsLiteral )
          {
            continue;
          }
          if( IsEngineType( t ) || ( ( f.IsPublic || f.IsDefined( typeof( SerializeField ) , true ) ) && IsSerializable( f.FieldType ) ) )
          {
            list.Add( f );
          }
        }
      }
      s_fields[type] = list;
      return list;
    }

    private static bool IsSerializable( Type type )
    {
      if( type.IsPrimitive || type.IsEnum || type == typeof( string ) || typeof( Object ).IsAssignableFrom( type ) )
      {
        return true;
      }
      // Unity's serializer keeps no nested collections, but here an array or List<T> passes
      // whenever its element type does, even when that element is itself an array or list, so a
      // field such as int[][] or List<List<int>> is copied.
      if( type.IsArray )
      {
        return type.GetArrayRank() == 1 && IsSerializable( type.GetElementType() );
      }
      if( type.IsGenericType )
      {
        return type.GetGenericTypeDefinition() == typeof( List<> ) && IsSerializable( type.GetGenericArguments()[0] );
      }
      if( typeof( Delegate ).IsAssignableFrom( type ) || type.IsAbstract || type.IsInterface )
      {
        return false;
      }
      return ( type.IsValueType && IsEngineType( type ) ) || type.IsDefined( typeof( SerializableAttribute ) , false );
    }

    private static void CopyFields( object source , object target , Dictionary<Object, Object> objects )
    {
      foreach( FieldInfo f in SerializedFields( source.GetType() ) )
      {
        f.SetValue( target , CloneValue( f.GetValue( source ) , objects ) );
      }
    }

    private static object CloneValue( object value , Dictionary<Object, Object> objects )
    {
      // A null value stays null in the copy. Unity's serializer instead gives the copy an empty
      // array or list, or a new instance of a [Serializable] class, in place of such a null field.
      if( value == null )
      {
        return null;
      }
      var o = value as Object;
      if( !ReferenceEquals( o , null ) )
      {
        Object mapped;
        return objects.TryGetValue( o , out mapped ) ? mapped : o;
      }
      Type type = value.GetType();
      // A struct comes back as one boxed copy of the original, so the lists and objects its fields
      // hold are shared with the original, and its Object references are not pointed at the copy.
      // Unity's serializer copies a [Serializable] struct field by field.
      if( type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate )
      {
        return value;
      }
      var array = value as Array;
      if( array != null )
      {
        Array copy = Array.CreateInstance( type.GetElementType() , array.Length );
        for( int i = 0; i < array.Length; i++ )
        {
          copy.SetValue( CloneValue( array.GetValue( i ) , objects ) , i );
        }
        return copy;
      }
      var list = value as IList;
      if( list != null )
      {
        var copy = (IList)Activator.CreateInstance( type );
        foreach( object item in list )
        {
          copy.Add( CloneValue( item , objects ) );
        }
        return copy;
      }
      var dictionary = value as IDictionary;
      if( dictionary != null )
      {
        var copy = (IDictionary)Activator.CreateInstance( type );
        foreach( DictionaryEntry e in dictionary )
        {
          copy[e.Key] = CloneValue( e.Value , objects );
        }
        return copy;
      }
      object fresh = CreateFresh( type );
      CopyFields( value , fresh , objects );
      return fresh;
    }
  }
}
