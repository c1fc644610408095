using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Times named stretches of work: BeginSample starts one (they nest), EndSample ends the last and logs its time.
/// </summary>
public class HBProfileManager
{
  private static HBProfileManager m_Instance;

  public static HBProfileManager Instance
  {
    get
    {
      if( m_Instance == null )
      {
        m_Instance = new HBProfileManager();
      }
      return m_Instance;
    }
  }

  private Stack<KeyValuePair<string, Stopwatch>> m_Samples = new Stack<KeyValuePair<string, Stopwatch>>();

  public void BeginSample( string name )
  {
    m_Samples.Push( new KeyValuePair<string, Stopwatch>( name , Stopwatch.StartNew() ) );
  }

  public void EndSample()
  {
    if( m_Samples.Count > 0 )
    {
      KeyValuePair<string, Stopwatch> sample = m_Samples.Pop();
      HBLog.Debug( "profile " + sample.Key + ": " + sample.Value.ElapsedMilliseconds + " ms" );
    }
  }
}
