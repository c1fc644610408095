// Stand-in for UnityEngine.Events (Unity is not here): UnityEvent and its listeners added from code. Listeners
// are not serialized, so Instantiate gives the copy an event without them, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
  public delegate void UnityAction();

  public delegate void UnityAction<T0>( T0 arg0 );

  [Serializable]
  public abstract class UnityEventBase
  {
    [NonSerialized] private List<Delegate> m_Calls;

    protected void AddCall( Delegate call )
    {
      if( m_Calls == null )
      {
        m_Calls = new List<Delegate>();
      }
      m_Calls.Add( call );
    }

    // Takes away every listener equal to the given one (the same method on the same target).
    protected void RemoveCall( Delegate call )
    {
      if( m_Calls != null )
      {
        m_Calls.RemoveAll( c => c.Equals( call ) );
      }
    }

    // The listeners as they are when Invoke starts; one added or removed meanwhile counts from the next Invoke.
    protected Delegate[] Calls()
    {
      return m_Calls != null ? m_Calls.ToArray() : new Delegate[0];
    }

    public void RemoveAllListeners()
    {
      if( m_Calls != null )
      {
        m_Calls.Clear();
      }
    }
  }

  [Serializable]
  public class UnityEvent : UnityEventBase
  {
    public void AddListener( UnityAction call ) { AddCall( call ); }
    public void RemoveListener( UnityAction call ) { RemoveCall( call ); }

    public void Invoke()
    {
      foreach( Delegate call in Calls() )
      {
        ( (UnityAction)call )();
      }
    }
  }

  [Serializable]
  public class UnityEvent<T0> : UnityEventBase
  {
    public void AddListener( UnityAction<T0> call ) { AddCall( call ); }
    public void RemoveListener( UnityAction<T0> call ) { RemoveCall( call ); }

    public void Invoke( T0 arg0 )
    {
      foreach( Delegate call in Calls() )
      {
        ( (UnityAction<T0>)call )( arg0 );
      }
    }
  }
}
