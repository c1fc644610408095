// Not Unity API: the engine stand-in's own runtime, which the host (player/ or a test) drives. It holds the scene,
// calls the MonoBehaviour messages in Unity's order each frame, runs coroutines and Invoke, and destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public static class Engine
  {
    private static List<GameObject> s_roots = new List<GameObject>();
    private static List<Object> s_pendingDestroy = new List<Object>();
    private static List<Coroutine> s_coroutines = new List<Coroutine>();
    private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

    // Fixed time step, so runs repeat.
    public const float FrameTime = 1f / 30f;

    // Every error and exception logged; a test may assert that none was.
    public static List<string> errors = new List<string>();

    // What the host does when the game loads a scene (SceneManager.LoadScene).
    public static Action<string> onLoadScene;

    // Every message the game sends to the native host app (SDK.ActivateButton0).
    public static Action<string> onHostMessage;

    internal static void AddRoot( GameObject go )
    {
      if( !s_roots.Contains( go ) )
      {
        s_roots.Add( go );
      }
    }

    internal static void RemoveRoot( GameObject go )
    {
      s_roots.Remove( go );
    }

    internal static void SetAsset( GameObject go , bool isAsset )
    {
      foreach( Transform t in go.GetComponentsInChildren<Transform>( true ) )
      {
        t.m_gameObject.m_isAsset = isAsset;
      }
    }

    public static GameObject[] Roots() { return s_roots.ToArray(); }

    // Every object in the scene, depth first in sibling order.
    internal static List<GameObject> AllSceneObjects()
    {
      var list = new List<GameObject>();
      foreach( GameObject root in s_roots.ToArray() )
      {
        Walk( root.transform , list );
      }
      return list;
    }

    private static void Walk( Transform t , List<GameObject> list )
    {
      list.Add( t.m_gameObject );
      foreach( Transform child in t.m_children.ToArray() )
      {
        Walk( child , list );
      }
    }

    // Finds an active object by name, or by a path of names ("a/b", "/root/b").
    internal static GameObject Find( string name )
    {
      if( name.IndexOf( '/' ) < 0 )
      {
        foreach( GameObject go in AllSceneObjects() )
        {
          if( go.name == name && go.activeInHierarchy )
          {
            return go;
          }
        }
        return null;
      }
      bool fromRoot = name.StartsWith( "/" );
      string[] parts = name.TrimStart( '/' ).Split( new[] { '/' } , 2 );
      foreach( GameObject go in fromRoot ? new List<GameObject>( s_roots ) : AllSceneObjects() )
      {
        if( go.name != parts[0] )
        {
          continue;
        }
        Transform t = go.transform.Find( parts[1] );
        if( t != null && t.m_gameObject.activeInHierarchy )
        {
          return t.m_gameObject;
        }
      }
      return null;
    }

    // ---------------------------------------------------------------- messages

    private static MethodInfo FindMethod( Type type , string name , int argCount )
    {
      string key = type.FullName + ":" + name + ":" + argCount;
      MethodInfo found;
      if( s_methods.TryGetValue( key , out found ) )
      {
        return found;
      }
      for( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
      {
        foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
        {
          if( m.Name == name && m.GetParameters().Length == argCount )
          {
            found = m;
            break;
          }
        }
        if( found != null )
        {
          break;
        }
      }
      s_methods[key] = found;
      return found;
    }

    public static void LogException( Exception e )
    {
      while( e is TargetInvocationException && e.InnerException != null )
      {
        e = e.InnerException;
      }
      string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
      errors.Add( text );
      Console.Error.WriteLine( text );
    }

    // Calls a message of the behaviour if it has one; a coroutine message (Start) is started as a coroutine.
    private static void Call( MonoBehaviour mb , string name )
    {
      MethodInfo m = FindMethod( mb.GetType() , name , 0 );
      if( m == null )
      {
        return;
      }
      try
      {
        object result = m.Invoke( mb , null );
        var routine = result as IEnumerator;
        if( routine != null )
        {
          StartCoroutine( mb , routine );
        }
      }
      catch( Exception e )
      {
        LogException( e );
      }
    }

    /// <summary>
    /// The object's active state is never checked, so an inactive object still gets the message,
    /// unlike Unity, which sends no messages to inactive objects.
    /// </summary>
    internal static void SendMessage( GameObject go , string methodName , object value , bool hasValue )
    {
      bool received = false;
      foreach( Component c in go.m_components.ToArray() )
      {
        var mb = c as MonoBehaviour;
        if( mb == null || mb.m_destroyed )
        {
          continue;
        }
        MethodInfo m = FindMethod( mb.GetType() , methodName , 1 ) ?? FindMethod( mb.GetType() , methodName , 0 );
        if( m == null )
        {
          continue;
        }
        received = true;
        try
        {
          m.Invoke( mb , m.GetParameters().Length == 1 ? new[] { value } : null );
        }
        catch( Exception e )
        {
          LogException( e );
        }
      }
      if( !received )
      {
        Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
      }
    }

    private static void Awake( MonoBehaviour mb )
    {
      if( !mb.m_awoken )
      {
        mb.m_awoken = true;
        Call( mb , "Awake" );
      }
    }

    private static void Enable( MonoBehaviour mb )
    {
      if( mb.enabled && !mb.m_onEnableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy )
      {
        mb.m_onEnableCalled = true;
        Call( mb , "OnEnable" );
      }
    }

    private static void Disable( MonoBehaviour mb )
    {
      if( mb.m_onEnableCalled )
      {
        mb.m_onEnableCalled = false;
        Call( mb , "OnDisable" );
      }
    }

    internal static void ComponentAdded( Component c )
    {
      var mb = c as MonoBehaviour;
      if( mb != null && c.gameObject.activeInHierarchy )
      {
        Awake( mb );
        Enable( mb );
      }
    }

    internal static void EnabledChanged( Behaviour b )
    {
      var mb = b as MonoBehaviour;
      if( mb == null || !mb.gameObject.activeInHierarchy )
      {
        return;
      }
      if( mb.enabled )
      {
        Awake( mb );
        Enable( mb );
      }
      else
      {
        Disable( mb );
      }
    }

    // The object's active state in the hierarchy changed: wake and enable, or disable and stop coroutines.
    internal static void ActiveChanged( GameObject go , bool active )
    {
      foreach( MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>() )
      {
        if( active )
        {
          Awake( mb );
          Enable( mb );
        }
        else
        {
          Disable( mb );
          mb.StopAllCoroutines();
        }
      }
    }

    // Wakes the behaviours of objects that arrived in the scene active (Instantiate, a scene load).
    internal static void Arrived( GameObject go )
    {
      if( go.activeInHierarchy )
      {
        ActiveChanged( go , true );
      }
    }

    // ---------------------------------------------------------------- destroy

    internal static void Destroy( Object obj , bool immediate )
    {
      if( ReferenceEquals( obj , null ) || obj.m_destroyed )
      {
        return;
      }
      if( immediate )
      {
        DestroyNow( obj );
      }
      else if( !s_pendingDestroy.Contains( obj ) )
      {
        s_pendingDestroy.Add( obj );
      }
    }

    private static void DestroyNow( Object obj )
    {
      if( obj.m_destroyed )
      {
        return;
      }
      var go = obj as GameObject;
      var comp = obj as Component;
      // Destroying a Transform destroys its whole GameObject here, unlike Unity, which refuses to
      // destroy a Transform and logs an error instead.
      if( comp is Transform )
      {
        go = comp.gameObject;
        comp = null;
      }
      if( go != null )
      {
        var behaviours = new List<MonoBehaviour>();
        foreach( MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>( true ) )
        {
          behaviours.Add( mb );
        }
        foreach( MonoBehaviour mb in behaviours )
        {
          DestroyBehaviour( mb );
        }
        Transform t = go.transform;
        if( t.m_parent != null )
        {
          t.m_parent.m_children.Remove( t );
        }
        else
        {
          s_roots.Remove( go );
        }
        foreach( Transform child in go.GetComponentsInChildren<Transform>( true ) )
        {
          foreach( Component c in child.m_gameObject.m_components )
          {
            c.m_destroyed = true;
          }
          child.m_gameObject.m_destroyed = true;
        }
      }
      else if( comp != null )
      {
        var mb = comp as MonoBehaviour;
        if( mb != null )
        {
          DestroyBehaviour( mb );
        }
        comp.m_destroyed = true;
        comp.gameObject.m_components.Remove( comp );
      }
      else
      {
        obj.m_destroyed = true;
      }
    }

    private static void DestroyBehaviour( MonoBehaviour mb )
    {
      Disable( mb );
      mb.StopAllCoroutines();
      if( mb.m_awoken )
      {
        Call( mb , "OnDestroy" );
      }
      mb.m_destroyed = true;
    }

    // Removes every object of the scene.
    public static void ClearScene()
    {
      foreach( GameObject root in s_roots.ToArray() )
      {
        DestroyNow( root );
      }
      s_pendingDestroy.Clear();
    }

    // ---------------------------------------------------------------- coroutines

    internal static Coroutine StartCoroutine( MonoBehaviour owner , IEnumerator routine )
    {
      if( routine == null )
      {
        return null;
      }
      if( !owner.gameObject.activeInHierarchy )
      {
        Debug.LogError( "Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!" );
        return null;
      }
      var c = new Coroutine( owner , routine );
      owner.m_coroutines.Add( c );
      s_coroutines.Add( c );
      c.Step();
      return c;
    }

    internal static void CoroutineEnded( Coroutine c )
    {
      s_coroutines.Remove( c );
      c.m_owner.m_coroutines.Remove( c );
    }

    // ---------------------------------------------------------------- the frame

    // Every behaviour of the active objects, enabled or not, depth first in sibling order.
    private static List<MonoBehaviour> SceneBehaviours()
    {
      var list = new List<MonoBehaviour>();
      foreach( GameObject root in s_roots.ToArray() )
      {
        if( root.m_activeSelf )
        {
          list.AddRange( root.GetComponentsInChildren<MonoBehaviour>() );
        }
      }
      return list;
    }

    private static bool Live( MonoBehaviour mb )
    {
      return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    // One frame: Start, Update, Invoke, coroutines, LateUpdate, OnGUI, then the destroys of the frame. A download
    // still running holds the frame back (for up to a second of real time), so that it takes the same game time on
    // any machine and runs repeat.
    public static void Frame()
    {
      var held = System.Diagnostics.Stopwatch.StartNew();
      while( pendingIO > 0 && held.ElapsedMilliseconds < 1000 )
      {
        System.Threading.Thread.Sleep( 1 );
      }
      Time.Advance( FrameTime );
      List<MonoBehaviour> behaviours = SceneBehaviours().FindAll( mb => mb.enabled );
      foreach( MonoBehaviour mb in behaviours )
      {
        if( !mb.m_started && Live( mb ) )
        {
          mb.m_started = true;
          Call( mb , "Start" );
        }
      }
      // No FixedUpdate message is called anywhere in this frame, unlike Unity, which calls it on
      // its fixed physics step.
      foreach( MonoBehaviour mb in behaviours )
      {
        if( Live( mb ) )
        {
          Call( mb , "Update" );
        }
      }
      foreach( MonoBehaviour mb in SceneBehaviours() )
      {
        RunInvokes( mb );
      }
      foreach( Coroutine c in s_coroutines.ToArray() )
      {
        c.Step();
      }
      DG.Tweening.Core.TweenManager.Update( Time.deltaTime );
      foreach( MonoBehaviour mb in behaviours )
      {
        if( Live( mb ) )
        {
          Call( mb , "LateUpdate" );
        }
      }
      // OnGUI runs once a frame here, unlike Unity, which calls it once for each GUI event, such
      // as layout and repaint, so several times a frame.
      foreach( MonoBehaviour mb in behaviours )
      {
        if( Live( mb ) && mb.m_started )
        {
          Call( mb , "OnGUI" );
        }
      }
      foreach( Object obj in s_pendingDestroy.ToArray() )
      {
        DestroyNow( obj );
      }
      s_pendingDestroy.Clear();
      Input.EndFrame();
    }

    private static void RunInvokes( MonoBehaviour mb )
    {
      foreach( KeyValuePair<string, float> invoke in mb.m_invokes.ToArray() )
      {
        if( invoke.Value <= Time.time + 1e-4f && !mb.m_destroyed )
        {
          mb.m_invokes.Remove( invoke );
          Call( mb , invoke.Key );
        }
      }
    }

    // Runs frames until the condition holds or the frames run out; true when it held.
    public static bool RunUntil( Func<bool> condition , int maxFrames )
    {
      for( int i = 0; i < maxFrames; i++ )
      {
        if( condition() )
        {
          return true;
        }
        Frame();
      }
      return condition();
    }

    public static void Frames( int count )
    {
      for( int i = 0; i < count; i++ )
      {
        Frame();
      }
    }

    // The downloads running now.
    internal static int pendingIO;
  }
}
