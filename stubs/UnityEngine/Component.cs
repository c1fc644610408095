// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity is not here). The Engine class calls
// their messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) and runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Component : Object
  {
    [NonSerialized] internal GameObject m_gameObject;

    public GameObject gameObject { get { return m_gameObject; } }

    public Transform transform { get { return m_gameObject.m_transform; } }

    public override string name
    {
      get { return m_gameObject != null ? m_gameObject.name : base.name; }
      set { m_gameObject.name = value; }
    }

    public string tag
    {
      get { return m_gameObject.tag; }
      set { m_gameObject.tag = value; }
    }

    public bool CompareTag( string tag ) { return m_gameObject.CompareTag( tag ); }

    public T GetComponent<T>()
    {
      foreach( Component c in m_gameObject.m_components )
      {
        if( c is T && !c.m_destroyed )
        {
          return (T)(object)c;
        }
      }
      return default( T );
    }

    public Component GetComponent( Type type )
    {
      foreach( Component c in m_gameObject.m_components )
      {
        if( type.IsInstanceOfType( c ) && !c.m_destroyed )
        {
          return c;
        }
      }
      return null;
    }

    public T[] GetComponents<T>()
    {
      var list = new List<T>();
      foreach( Component c in m_gameObject.m_components )
      {
        if( c is T && !c.m_destroyed )
        {
          list.Add( (T)(object)c );
        }
      }
      return list.ToArray();
    }

    public T GetComponentInChildren<T>() { return GetComponentInChildren<T>( false ); }

    public T GetComponentInChildren<T>( bool includeInactive )
    {
      T[] all = GetComponentsInChildren<T>( includeInactive );
      return all.Length > 0 ? all[0] : default( T );
    }

    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }

    // Depth first, this object included; inactive objects only when asked for (an inactive start object counts).
    public T[] GetComponentsInChildren<T>( bool includeInactive )
    {
      var list = new List<T>();
      Collect( transform , includeInactive , list , true );
      return list.ToArray();
    }

    private static void Collect<T>( Transform t , bool includeInactive , List<T> list , bool first )
    {
      if( !includeInactive && !first && !t.m_gameObject.m_activeSelf )
      {
        return;
      }
      foreach( Component c in t.m_gameObject.m_components )
      {
        if( c is T && !c.m_destroyed )
        {
          list.Add( (T)(object)c );
        }
      }
      foreach( Transform child in t.m_children.ToArray() )
      {
        Collect( child , includeInactive , list , false );
      }
    }

    /// <summary>
    /// The walk upward checks no object's active state, unlike Unity's GetComponentInParent, which
    /// by default skips components on inactive objects.
    /// </summary>
    public T GetComponentInParent<T>()
    {
      for( Transform t = transform; t != null; t = t.m_parent )
      {
        T c = t.GetComponent<T>();
        if( c != null )
        {
          return c;
        }
      }
      return default( T );
    }
  }

  public class Behaviour : Component
  {
    [SerializeField] private bool m_Enabled = true;

    public bool enabled
    {
      get { return m_Enabled; }
      set
      {
        if( m_Enabled != value )
        {
          m_Enabled = value;
          Engine.EnabledChanged( this );
        }
      }
    }

    public bool isActiveAndEnabled { get { return m_Enabled && m_gameObject.activeInHierarchy; } }
  }

  public class MonoBehaviour : Behaviour
  {
    [NonSerialized] internal bool m_awoken;
    [NonSerialized] internal bool m_started;
    [NonSerialized] internal bool m_onEnableCalled;
    [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();
    [NonSerialized] internal List<KeyValuePair<string, float>> m_invokes = new List<KeyValuePair<string, float>>();

    public Coroutine StartCoroutine( IEnumerator routine )
    {
      return Engine.StartCoroutine( this , routine );
    }

    public void StopCoroutine( Coroutine routine )
    {
      if( routine != null )
      {
        routine.Stop();
      }
    }

    public void StopAllCoroutines()
    {
      foreach( Coroutine c in m_coroutines.ToArray() )
      {
        c.Stop();
      }
    }

    // Calls the method, public or private, by name after the delay (at the latest in the frame the time passes).
    public void Invoke( string methodName , float time )
    {
      m_invokes.Add( new KeyValuePair<string, float>( methodName , Time.time + time ) );
    }
  }
}
