// Stand-in for UnityEngine.GameObject (Unity is not here). A GameObject is either in the scene (made by its
// constructor or Instantiate) or an asset (loaded by Resources or an AssetBundle), which never runs or is found.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public sealed class GameObject : Object
  {
    [NonSerialized] internal List<Component> m_components = new List<Component>();
    [NonSerialized] internal Transform m_transform;
    [NonSerialized] internal bool m_activeSelf = true;
    [NonSerialized] internal bool m_isAsset;
    [NonSerialized] internal int m_layer;
    [NonSerialized] internal string m_tag = "Untagged";

    public GameObject() : this( "New Game Object" )
    {
    }

    public GameObject( string name ) : this( name , false , typeof( Transform ) )
    {
    }

    public GameObject( string name , params Type[] components ) : this( name , false , typeof( Transform ) )
    {
      foreach( Type t in components )
      {
        AddComponent( t );
      }
    }

    internal GameObject( string name , bool isAsset , Type transformType )
    {
      this.name = name;
      m_isAsset = isAsset;
      m_transform = (Transform)Activator.CreateInstance( transformType );
      m_transform.m_gameObject = this;
      m_components.Add( m_transform );
      if( !isAsset )
      {
        Engine.AddRoot( this );
      }
    }

    public GameObject gameObject { get { return this; } }

    public Transform transform { get { return m_transform; } }

    public bool activeSelf { get { return m_activeSelf; } }

    public bool activeInHierarchy
    {
      get
      {
        if( m_isAsset || m_destroyed )
        {
          return false;
        }
        for( Transform t = m_transform; t != null; t = t.m_parent )
        {
          if( !t.m_gameObject.m_activeSelf )
          {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Any int is stored as the layer, unlike Unity, which accepts only layers 0 to 31 and logs an
    /// error for others.
    /// </summary>
    public int layer
    {
      get { return m_layer; }
      set { m_layer = value; }
    }

    /// <summary>
    /// Any string is taken as a tag, unlike Unity, which throws when the tag is not defined in the
    /// project.
    /// </summary>
    public string tag
    {
      get { return m_tag; }
      set { m_tag = value; }
    }

    public bool CompareTag( string tag ) { return m_tag == tag; }

    public void SetActive( bool value )
    {
      if( m_activeSelf == value )
      {
        return;
      }
      bool was = activeInHierarchy;
      m_activeSelf = value;
      bool now = activeInHierarchy;
      if( was != now )
      {
        Engine.ActiveChanged( this , now );
      }
    }

    public T AddComponent<T>() where T : Component
    {
      return (T)AddComponent( typeof( T ) );
    }

    public Component AddComponent( Type type )
    {
      if( typeof( Transform ).IsAssignableFrom( type ) )
      {
        if( !type.IsInstanceOfType( m_transform ) )
        {
          ReplaceTransform( type );
        }
        return m_transform;
      }
      foreach( RequireComponent rc in type.GetCustomAttributes( typeof( RequireComponent ) , true ) )
      {
        if( GetComponent( rc.m_Type0 ) == null )
        {
          AddComponent( rc.m_Type0 );
        }
      }
      var c = (Component)Activator.CreateInstance( type );
      c.m_gameObject = this;
      m_components.Add( c );
      Engine.ComponentAdded( c );
      return c;
    }

    // A RectTransform takes the place of the plain Transform, keeping parent, children and local values.
    internal void ReplaceTransform( Type type )
    {
      Transform old = m_transform;
      var t = (Transform)Activator.CreateInstance( type );
      t.m_gameObject = this;
      t.m_localPosition = old.m_localPosition;
      t.m_localRotation = old.m_localRotation;
      t.m_localScale = old.m_localScale;
      t.m_children = old.m_children;
      foreach( Transform child in t.m_children )
      {
        child.m_parent = t;
      }
      t.m_parent = old.m_parent;
      if( old.m_parent != null )
      {
        int i = old.m_parent.m_children.IndexOf( old );
        old.m_parent.m_children[i] = t;
      }
      m_components[m_components.IndexOf( old )] = t;
      m_transform = t;
    }

    public T GetComponent<T>() { return m_transform.GetComponent<T>(); }
    public Component GetComponent( Type type ) { return m_transform.GetComponent( type ); }
    public T[] GetComponents<T>() { return m_transform.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return m_transform.GetComponentInChildren<T>(); }
    public T GetComponentInChildren<T>( bool includeInactive ) { return m_transform.GetComponentInChildren<T>( includeInactive ); }
    public T[] GetComponentsInChildren<T>() { return m_transform.GetComponentsInChildren<T>(); }
    public T[] GetComponentsInChildren<T>( bool includeInactive ) { return m_transform.GetComponentsInChildren<T>( includeInactive ); }

    public void SendMessage( string methodName ) { Engine.SendMessage( this , methodName , null , false ); }
    public void SendMessage( string methodName , object value ) { Engine.SendMessage( this , methodName , value , true ); }

    public static GameObject Find( string name ) { return Engine.Find( name ); }

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag( string tag )
    {
      foreach( GameObject go in Engine.AllSceneObjects() )
      {
        if( go.m_tag == tag && go.activeInHierarchy )
        {
          return go;
        }
      }
      return null;
    }

    public static GameObject[] FindGameObjectsWithTag( string tag )
    {
      var list = new List<GameObject>();
      foreach( GameObject go in Engine.AllSceneObjects() )
      {
        if( go.m_tag == tag && go.activeInHierarchy )
        {
          list.Add( go );
        }
      }
      return list.ToArray();
    }

    // A primitive: a mesh of unit size, a renderer with the default material and a box collider.
    public static GameObject CreatePrimitive( PrimitiveType type )
    {
      var go = new GameObject( type.ToString() );
      // Every type gets a BoxCollider and a cube mesh, or a quad mesh for Quad and Plane, unlike
      // Unity, which gives spheres a SphereCollider, capsules and cylinders a CapsuleCollider,
      // planes and quads a MeshCollider, and each type its own mesh.
      go.AddComponent<MeshFilter>().sharedMesh = Mesh.Builtin( type == PrimitiveType.Quad || type == PrimitiveType.Plane ? "quad" : "cube" );
      go.AddComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "Standard" ) );
      go.AddComponent<BoxCollider>();
      return go;
    }
  }

  public enum PrimitiveType
  {
    Sphere = 0,
    Capsule = 1,
    Cylinder = 2,
    Cube = 3,
    Plane = 4,
    Quad = 5,
  }
}
