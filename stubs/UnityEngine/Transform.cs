// Stand-in for UnityEngine.Transform (Unity is not here): local values, world values through the parent chain,
// paths, children in sibling order and foreach over the children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component, IEnumerable
  {
    [NonSerialized] internal Transform m_parent;
    [NonSerialized] internal List<Transform> m_children = new List<Transform>();
    [NonSerialized] internal Vector3 m_localPosition = Vector3.zero;
    [NonSerialized] internal Quaternion m_localRotation = Quaternion.identity;
    [NonSerialized] internal Vector3 m_localScale = Vector3.one;

    public Transform parent
    {
      get { return m_parent; }
      set { SetParent( value , true ); }
    }

    public Transform root
    {
      get
      {
        Transform t = this;
        while( t.m_parent != null )
        {
          t = t.m_parent;
        }
        return t;
      }
    }

    public int childCount { get { return m_children.Count; } }

    public Transform GetChild( int index ) { return m_children[index]; }

    public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

    public void SetParent( Transform parent ) { SetParent( parent , true ); }

    public void SetParent( Transform parent , bool worldPositionStays )
    {
      // Unlike Unity, which refuses to make a transform the child of itself or of one of its own
      // descendants, this stub has no such check and will parent it anyway.
      if( parent == m_parent )
      {
        return;
      }
      Vector3 pos = position;
      Quaternion rot = rotation;
      Vector3 scale = lossyScale;
      bool wasActive = m_gameObject.activeInHierarchy;
      if( m_parent != null )
      {
        m_parent.m_children.Remove( this );
      }
      else
      {
        Engine.RemoveRoot( m_gameObject );
      }
      m_parent = parent;
      if( parent != null )
      {
        parent.m_children.Add( this );
        if( parent.m_gameObject.m_isAsset != m_gameObject.m_isAsset )
        {
          Engine.SetAsset( m_gameObject , parent.m_gameObject.m_isAsset );
        }
      }
      else if( !m_gameObject.m_isAsset )
      {
        Engine.AddRoot( m_gameObject );
      }
      if( worldPositionStays )
      {
        position = pos;
        rotation = rot;
        Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
        m_localScale = new Vector3( Div( scale.x , ps.x ) , Div( scale.y , ps.y ) , Div( scale.z , ps.z ) );
      }
      bool isActive = m_gameObject.activeInHierarchy;
      if( wasActive != isActive )
      {
        Engine.ActiveChanged( m_gameObject , isActive );
      }
      OnParentChanged();
    }

    internal virtual void OnParentChanged()
    {
    }

    private static float Div( float a , float b ) { return b == 0f ? a : a / b; }

    public virtual Vector3 localPosition
    {
      get { return m_localPosition; }
      set { m_localPosition = value; }
    }

    public Quaternion localRotation
    {
      get { return m_localRotation; }
      set { m_localRotation = value; }
    }

    public Vector3 localScale
    {
      get { return m_localScale; }
      set { m_localScale = value; }
    }

    public Vector3 localEulerAngles
    {
      get { return m_localRotation.eulerAngles; }
      set { m_localRotation = Quaternion.Euler( value ); }
    }

    public Vector3 position
    {
      get { return m_parent != null ? m_parent.TransformPoint( localPosition ) : localPosition; }
      set { localPosition = m_parent != null ? m_parent.InverseTransformPoint( value ) : value; }
    }

    public Quaternion rotation
    {
      get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
      set { m_localRotation = m_parent != null ? Quaternion.Inverse( m_parent.rotation ) * value : value; }
    }

    public Vector3 eulerAngles
    {
      get { return rotation.eulerAngles; }
      set { rotation = Quaternion.Euler( value ); }
    }

    public Vector3 lossyScale
    {
      // This stub multiplies the scales per axis and ignores the parent rotations, while Unity
      // derives lossyScale from the world matrix. The two differ when a rotated parent has
      // non-uniform scale.
      get { return m_parent != null ? Vector3.Scale( m_parent.lossyScale , m_localScale ) : m_localScale; }
    }

    public Vector3 forward { get { return rotation * Vector3.forward; } }
    public Vector3 up { get { return rotation * Vector3.up; } }
    public Vector3 right { get { return rotation * Vector3.right; } }

    public Vector3 TransformPoint( Vector3 point )
    {
      Vector3 p = m_localRotation * Vector3.Scale( m_localScale , point ) + localPosition;
      return m_parent != null ? m_parent.TransformPoint( p ) : p;
    }

    public Vector3 InverseTransformPoint( Vector3 point )
    {
      Vector3 p = m_parent != null ? m_parent.InverseTransformPoint( point ) : point;
      p = Quaternion.Inverse( m_localRotation ) * ( p - localPosition );
      return new Vector3( Div( p.x , m_localScale.x ) , Div( p.y , m_localScale.y ) , Div( p.z , m_localScale.z ) );
    }

    public void Rotate( Vector3 eulers ) { m_localRotation = m_localRotation * Quaternion.Euler( eulers ); }

    public void Rotate( Vector3 axis , float angle ) { m_localRotation = m_localRotation * Quaternion.AngleAxis( angle , axis ); }

    public void Rotate( float x , float y , float z ) { Rotate( new Vector3( x , y , z ) ); }

    public void LookAt( Transform target ) { LookAt( target.position ); }

    public void LookAt( Vector3 worldPosition ) { rotation = Quaternion.LookRotation( worldPosition - position , Vector3.up ); }

    // A path of child names separated by "/", inactive children included.
    public Transform Find( string path )
    {
      Transform t = this;
      foreach( string part in path.Split( '/' ) )
      {
        if( part.Length == 0 )
        {
          continue;
        }
        Transform next = null;
        foreach( Transform child in t.m_children )
        {
          if( child.m_gameObject.name == part )
          {
            next = child;
            break;
          }
        }
        if( next == null )
        {
          return null;
        }
        t = next;
      }
      return t;
    }

    public bool IsChildOf( Transform parent )
    {
      for( Transform t = this; t != null; t = t.m_parent )
      {
        if( t == parent )
        {
          return true;
        }
      }
      return false;
    }

    public void SetSiblingIndex( int index )
    {
      // On a root transform this stub does nothing, whereas Unity also reorders root objects in
      // the scene's hierarchy order.
      if( m_parent != null )
      {
        m_parent.m_children.Remove( this );
        m_parent.m_children.Insert( Mathf.Clamp( index , 0 , m_parent.m_children.Count ) , this );
      }
    }

    public void SetAsLastSibling() { SetSiblingIndex( int.MaxValue ); }

    // The path from the root, as the host's dump prints it.
    internal string Path()
    {
      return m_parent != null ? m_parent.Path() + "/" + m_gameObject.name : m_gameObject.name;
    }
  }
}
