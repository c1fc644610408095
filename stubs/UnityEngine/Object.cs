// Stand-in for UnityEngine.Object (Unity is not here): a destroyed object compares equal to null and is false,
// Instantiate deep-copies (see Cloner), Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Object
  {
    private static int s_nextId = 1;

    [NonSerialized] internal bool m_destroyed;
    [NonSerialized] private int m_instanceId = s_nextId++;
    [NonSerialized] private string m_name = string.Empty;

    public Object()
    {
    }

    public virtual string name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    private static bool IsNull( Object o )
    {
      return ReferenceEquals( o , null ) || o.m_destroyed;
    }

    public static implicit operator bool( Object o ) { return !IsNull( o ); }

    public static bool operator ==( Object a , Object b )
    {
      bool an = IsNull( a ), bn = IsNull( b );
      if( an || bn )
      {
        return an && bn;
      }
      return ReferenceEquals( a , b );
    }

    public static bool operator !=( Object a , Object b ) { return !( a == b ); }

    public override bool Equals( object other ) { return other is Object ? this == (Object)other : other == null && IsNull( this ); }

    public override int GetHashCode() { return m_instanceId; }

    public override string ToString() { return name + " (" + GetType().FullName + ")"; }

    public static T Instantiate<T>( T original ) where T : Object
    {
      return (T)Cloner.Instantiate( original , null );
    }

    public static T Instantiate<T>( T original , Transform parent ) where T : Object
    {
      return (T)Cloner.Instantiate( original , parent );
    }

    public static void Destroy( Object obj )
    {
      Engine.Destroy( obj , false );
    }

    public static void DestroyImmediate( Object obj )
    {
      Engine.Destroy( obj , true );
    }

    public static T FindObjectOfType<T>() where T : Object
    {
      return (T)FindObjectOfType( typeof( T ) );
    }

    public static Object FindObjectOfType( Type type )
    {
      foreach( GameObject go in Engine.AllSceneObjects() )
      {
        if( !go.activeInHierarchy )
        {
          continue;
        }
        if( type.IsInstanceOfType( go ) )
        {
          return go;
        }
        foreach( Component c in go.m_components )
        {
          if( type.IsInstanceOfType( c ) && !c.m_destroyed )
          {
            return c;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Only components are matched, so asking for GameObject gives an empty array here, while Unity
    /// returns the active GameObjects; FindObjectOfType above does test the GameObject itself.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      var list = new List<T>();
      foreach( GameObject go in Engine.AllSceneObjects() )
      {
        if( !go.activeInHierarchy )
        {
          continue;
        }
        foreach( Component c in go.m_components )
        {
          if( c is T && !c.m_destroyed )
          {
            list.Add( (T)(Object)c );
          }
        }
      }
      return list.ToArray();
    }
  }
}
