// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity is not here). A coroutine runs until its
// first yield when started, then once a frame after Update; a yielded IEnumerator (CustomYieldInstruction, WWW
// included) runs nested in the same frame, a Coroutine or AsyncOperation is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class YieldInstruction
  {
  }

  public sealed class WaitForSeconds : YieldInstruction
  {
    internal float m_Seconds;

    public WaitForSeconds( float seconds )
    {
      m_Seconds = seconds;
    }
  }

  public abstract class CustomYieldInstruction : IEnumerator
  {
    public abstract bool keepWaiting { get; }

    public object Current { get { return null; } }

    public bool MoveNext() { return keepWaiting; }

    public virtual void Reset()
    {
    }
  }

  public class AsyncOperation : YieldInstruction
  {
    public virtual bool isDone { get; internal set; }

    /// <summary>
    /// Only 0 or 1 is ever reported here, unlike Unity, where progress passes through values in
    /// between while the operation runs.
    /// </summary>
    public virtual float progress { get { return isDone ? 1f : 0f; } }
  }

  public sealed class Coroutine : YieldInstruction
  {
    internal MonoBehaviour m_owner;
    private Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
    private int m_resumeFrame;
    private float m_resumeTime;
    private object m_waitFor;
    internal bool m_done;

    internal Coroutine( MonoBehaviour owner , IEnumerator routine )
    {
      m_owner = owner;
      m_stack.Push( routine );
    }

    internal void Stop()
    {
      if( !m_done )
      {
        m_done = true;
        Engine.CoroutineEnded( this );
      }
    }

    private bool Waiting()
    {
      if( Time.frameCount < m_resumeFrame || Time.time + 1e-4f < m_resumeTime )
      {
        return true;
      }
      var co = m_waitFor as Coroutine;
      if( co != null )
      {
        return !co.m_done;
      }
      var op = m_waitFor as AsyncOperation;
      if( op != null )
      {
        return !op.isDone;
      }
      return false;
    }

    internal void Step()
    {
      while( !m_done )
      {
        if( Waiting() )
        {
          return;
        }
        m_waitFor = null;
        IEnumerator top = m_stack.Peek();
        bool moved;
        try
        {
          moved = top.MoveNext();
        }
        catch( Exception e )
        {
          Engine.LogException( e );
          Stop();
          return;
        }
        if( !moved )
        {
          m_stack.Pop();
          if( m_stack.Count == 0 )
          {
            Stop();
            return;
          }
          continue;
        }
        object current = top.Current;
        if( top is CustomYieldInstruction )
        {
          m_resumeFrame = Time.frameCount + 1;
          return;
        }
        var seconds = current as WaitForSeconds;
        var nested = current as IEnumerator;
        if( seconds != null )
        {
          m_resumeTime = Time.time + seconds.m_Seconds;
          m_resumeFrame = Time.frameCount + 1;
          return;
        }
        if( current is Coroutine || current is AsyncOperation )
        {
          m_waitFor = current;
          m_resumeFrame = Time.frameCount + 1;
          return;
        }
        if( nested != null )
        {
          m_stack.Push( nested );
          continue;
        }
        m_resumeFrame = Time.frameCount + 1;
        return;
      }
    }
  }
}
