// Stand-in for UnityEngine.PlayerPrefs (Unity is not here): kept in the file prefs.txt under persistentDataPath,
// one "key=value" a line.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
  public static class PlayerPrefs
  {
    private static Dictionary<string, string> s_values;
    private static string s_file;

    private static Dictionary<string, string> Values
    {
      get
      {
        string file = Path.Combine( Application.persistentDataPath , "prefs.txt" );
        if( s_values == null || s_file != file )
        {
          s_file = file;
          s_values = new Dictionary<string, string>();
          if( File.Exists( file ) )
          {
            foreach( string line in File.ReadAllLines( file ) )
            {
              int eq = line.IndexOf( '=' );
              if( eq > 0 )
              {
                s_values[line.Substring( 0 , eq )] = line.Substring( eq + 1 );
              }
            }
          }
        }
        return s_values;
      }
    }

    private static void Save()
    {
      var lines = new List<string>();
      foreach( var pair in s_values )
      {
        lines.Add( pair.Key + "=" + pair.Value );
      }
      File.WriteAllLines( s_file , lines.ToArray() );
    }

    public static string GetString( string key , string defaultValue = "" )
    {
      string value;
      return Values.TryGetValue( key , out value ) ? value : defaultValue;
    }

    public static int GetInt( string key , int defaultValue = 0 )
    {
      int value;
      return int.TryParse( GetString( key , null ) , out value ) ? value : defaultValue;
    }

    public static float GetFloat( string key , float defaultValue = 0f )
    {
      float value;
      return float.TryParse( GetString( key , null ) , System.Globalization.NumberStyles.Float , System.Globalization.CultureInfo.InvariantCulture , out value ) ? value : defaultValue;
    }

    public static void SetString( string key , string value )
    {
      Values[key] = value;
      // Each set rewrites the whole file at once in this stub, whereas Unity keeps changes in
      // memory until PlayerPrefs.Save is called or the application quits.
      Save();
    }

    public static void SetInt( string key , int value )
    {
      SetString( key , value.ToString() );
    }
  }
}
