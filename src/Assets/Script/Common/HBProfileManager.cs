/*
 * Measures the elapsed time of a loading run with one Stopwatch that runs from the instance's
 * creation. StartProfile resets all records and marks the start, and EndProfile fixes the total.
 * Between them, BeginSample/EndSample pairs time named parts. ShowProfile then logs the total and
 * each part's count and summed time. Instance is created on first use and shared.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Times a load: StartProfile and EndProfile around it, BeginSample and EndSample (nested) around its parts;
/// ShowProfile logs the whole time and each part's count and time.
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

  private Stopwatch m_Clock = Stopwatch.StartNew();
  private long m_StartTicks = 0;
  private long m_TotalTicks = 0;
  /// <summary>
  /// Open samples as (name, start tick). The stack pairs each EndSample with the latest
  /// BeginSample, so nested parts close innermost first and a parent's time includes its
  /// children's.
  /// </summary>
  private Stack<KeyValuePair<string, long>> m_Open = new Stack<KeyValuePair<string, long>>();
  /// <summary>
  /// Names in the order their first sample ended, which is the order ShowProfile logs them.
  /// </summary>
  private List<string> m_Names = new List<string>();
  private Dictionary<string, int> m_Counts = new Dictionary<string, int>();
  private Dictionary<string, long> m_Ticks = new Dictionary<string, long>();

  public void StartProfile()
  {
    m_Open.Clear();
    m_Names.Clear();
    m_Counts.Clear();
    m_Ticks.Clear();
    // The total stays 0 until EndProfile, so showing before it reports 0 ms.
    m_TotalTicks = 0;
    m_StartTicks = m_Clock.ElapsedTicks;
  }

  public void EndProfile()
  {
    m_TotalTicks = m_Clock.ElapsedTicks - m_StartTicks;
  }

  public void BeginSample( string name )
  {
    m_Open.Push( new KeyValuePair<string, long>( name , m_Clock.ElapsedTicks ) );
  }

  public void EndSample()
  {
    // An unmatched EndSample only warns and records nothing.
    if( m_Open.Count == 0 )
    {
      HBLog.Warning( "profile: EndSample without BeginSample" );
      return;
    }
    KeyValuePair<string, long> sample = m_Open.Pop();
    if( !m_Counts.ContainsKey( sample.Key ) )
    {
      m_Names.Add( sample.Key );
      m_Counts[sample.Key] = 0;
      m_Ticks[sample.Key] = 0;
    }
    // Repeated names add up: two samples of 3 ms each show as x2 6 ms.
    m_Counts[sample.Key]++;
    m_Ticks[sample.Key] += m_Clock.ElapsedTicks - sample.Value;
  }

  public void ShowProfile()
  {
    HBLog.Info( "profile: " + Milliseconds( m_TotalTicks ) + " ms" );
    foreach( string name in m_Names )
    {
      HBLog.Info( "profile: " + name + " x" + m_Counts[name] + " " + Milliseconds( m_Ticks[name] ) + " ms" );
    }
  }

  private static long Milliseconds( long ticks )
  {
    // Integer division truncates: with a 10,000,000 Hz clock, 25,000,000 ticks give 2500 ms and
    // 9,999 ticks give 0.
    return ticks * 1000 / Stopwatch.Frequency;
  }
}
