using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Files to download into the data folder, a few at a time. The caller polls Update(), which writes the finished
/// downloads and starts the next ones; IsDone once every file is written or has failed.
/// </summary>
public class DownloadFileQueue
{
  /// <summary>
  /// At most 4 requests run at once.
  /// </summary>
  private const int MaxRunning = 4;

  private Queue<KeyValuePair<string, string>> m_Waiting = new Queue<KeyValuePair<string, string>>();
  private Dictionary<UnityWebRequest, string> m_Running = new Dictionary<UnityWebRequest, string>();
  private int m_Total = 0;
  private int m_Finished = 0;

  /// <summary>
  /// How many files could not be fetched or written.
  /// </summary>
  public int failedCount { get; private set; }

  public bool IsDone
  {
    // With nothing added it is done at once; an Add after that makes it not done again.
    get { return m_Finished >= m_Total; }
  }

  /// <summary>
  /// From 0 to 1: the files finished, and the progress of the running ones.
  /// </summary>
  public float downloadProgresss
  {
    get
    {
      if( m_Total == 0 )
      {
        return 1f;
      }
      float done = m_Finished;
      foreach( UnityWebRequest request in m_Running.Keys )
      {
        // Running requests add their 0 to 1 progress. 10 files, 3 finished and two at half give (3
        // + 0.5 + 0.5) / 10 = 0.4.
        done += request.downloadProgress;
      }
      return done / m_Total;
    }
  }

  /// <summary>
  /// Queues the file at url, to be written to localFile.
  /// </summary>
  internal void Add( string url , string localFile )
  {
    m_Waiting.Enqueue( new KeyValuePair<string, string>( url , localFile ) );
    m_Total++;
  }

  public void Update()
  {
    // Loops over a copy, since finished requests are removed while looping.
    foreach( KeyValuePair<UnityWebRequest, string> running in new List<KeyValuePair<UnityWebRequest, string>>( m_Running ) )
    {
      if( running.Key.isDone )
      {
        m_Running.Remove( running.Key );
        // Saved before Dispose, which frees the downloaded data.
        Save( running.Key , running.Value );
        running.Key.Dispose();
        m_Finished++;
      }
    }
    // Filled after the finished ones leave, so freed slots start in the same Update.
    while( m_Running.Count < MaxRunning && m_Waiting.Count > 0 )
    {
      KeyValuePair<string, string> next = m_Waiting.Dequeue();
      UnityWebRequest request = UnityWebRequest.Get( next.Key );
      request.SendWebRequest();
      m_Running[request] = next.Value;
    }
  }

  private void Save( UnityWebRequest request , string localFile )
  {
    // A failed request is counted and nothing is written.
    if( request.error != null )
    {
      failedCount++;
      HBLog.Warning( "download failed: " + request.url + " | " + request.error );
      return;
    }
    try
    {
      Directory.CreateDirectory( Path.GetDirectoryName( localFile ) );
      File.WriteAllBytes( localFile , request.downloadHandler.data );
      HBLog.Debug( "downloaded " + localFile );
    }
    catch( System.Exception e ) when( e is IOException || e is System.UnauthorizedAccessException )
    {
      failedCount++;
      HBLog.Warning( "download not written: " + localFile + " | " + e.Message );
    }
  }

  /// <summary>
  /// Stops: the running downloads are dropped, the waiting ones not started; all of them count as failed.
  /// </summary>
  internal void Cancel()
  {
    foreach( UnityWebRequest request in m_Running.Keys )
    {
      request.Abort();
      request.Dispose();
    }
    failedCount += m_Running.Count + m_Waiting.Count;
    m_Running.Clear();
    m_Waiting.Clear();
    // Every file counts as finished, so IsDone is true and progress is 1.
    m_Finished = m_Total;
  }
}
