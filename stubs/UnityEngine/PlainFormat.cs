// Not Unity API: reads the plain text prefab, bundle and scene format that stands in for Unity's binary assets.
// One line a GameObject: its path, ":", then its components, each with optional values:
//   loadingProgress: LoadingProgress
//   ProgressBackGrond/ShowSlider/Slider: UnityEngine.UI.Slider(maxValue=1), GameObject(active=false)
//   Main: MeshFilter(mesh=cube), MeshRenderer(sharedMaterial=Standard{Use_Detail;_Tiling=(1,1,0,0)})
// In a prefab the first line is the root and the other paths are under it; in a scene every path starts at a root.
// "@path" names another object of the same prefab ("@." the root); a component-typed field takes that object's
// component. "[a, b]" is a list, "{field=value; ...}" an object of a [Serializable] class. GameObject(...) sets
// active, tag and layer; Transform/RectTransform(...) set the transform. Lines starting with "#" are comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
  internal static class PlainFormat
  {
    private struct Pending
    {
      public object target;
      public string member;
      public string value;
      public GameObject root;
    }

    // Builds the objects of the lines as assets (not in the scene); returns the roots in order.
    internal static List<GameObject> Read( IList<string> lines , bool scene )
    {
      var roots = new List<GameObject>();
      var pending = new List<Pending>();
      GameObject prefabRoot = null;
      foreach( string raw in lines )
      {
        string line = raw.Trim();
        if( line.Length == 0 || line.StartsWith( "#" ) )
        {
          continue;
        }
        int colon = line.IndexOf( ':' );
        string path = ( colon < 0 ? line : line.Substring( 0 , colon ) ).Trim();
        GameObject go;
        if( !scene && prefabRoot == null )
        {
          prefabRoot = go = new GameObject( path , true , typeof( Transform ) );
          roots.Add( go );
        }
        else
        {
          go = Ensure( scene ? null : prefabRoot , path , roots );
        }
        GameObject root = scene ? go.transform.root.gameObject : prefabRoot;
        if( colon >= 0 )
        {
          foreach( string spec in Split( line.Substring( colon + 1 ) , ',' ) )
          {
            AddComponent( go , spec.Trim() , root , pending );
          }
        }
      }
      foreach( Pending p in pending )
      {
        Assign( p );
      }
      return roots;
    }

    private static GameObject Ensure( GameObject root , string path , List<GameObject> roots )
    {
      string[] parts = path.Split( '/' );
      Transform t = root != null ? root.transform : null;
      int start = 0;
      if( t == null )
      {
        GameObject top = roots.Find( r => r.name == parts[0] );
        if( top == null )
        {
          top = new GameObject( parts[0] , true , typeof( Transform ) );
          roots.Add( top );
        }
        t = top.transform;
        start = 1;
      }
      for( int i = start; i < parts.Length; i++ )
      {
        // Each path names one object. An existing child of that name is reused, so two lines with
        // the same path fill the same GameObject, and this format has no way to give two siblings
        // one name, which Unity allows.
        Transform next = null;
        foreach( Transform child in t.m_children )
        {
          if( child.gameObject.name == parts[i] )
          {
            next = child;
          }
        }
        if( next == null )
        {
          var go = new GameObject( parts[i] , true , typeof( Transform ) );
          next = go.transform;
          next.m_parent = t;
          t.m_children.Add( next );
        }
        t = next;
      }
      return t.gameObject;
    }

    private static void AddComponent( GameObject go , string spec , GameObject root , List<Pending> pending )
    {
      if( spec.Length == 0 )
      {
        return;
      }
      int paren = spec.IndexOf( '(' );
      string typeName = ( paren < 0 ? spec : spec.Substring( 0 , paren ) ).Trim();
      object target;
      if( typeName == "GameObject" )
      {
        target = go;
      }
      else
      {
        Type type = FindType( typeName );
        if( type == null )
        {
          throw new FormatException( "Unknown component type: " + typeName );
        }
        // A type named again for the same object fills the component already there instead of
        // adding a second one, whereas Unity allows several components of most types on one
        // GameObject.
        target = go.GetComponent( type ) ?? go.AddComponent( type );
      }
      if( paren < 0 )
      {
        return;
      }
      string args = spec.Substring( paren + 1 , spec.LastIndexOf( ')' ) - paren - 1 );
      foreach( string arg in Split( args , ',' ) )
      {
        int eq = arg.IndexOf( '=' );
        if( eq < 0 )
        {
          continue;
        }
        pending.Add( new Pending { target = target , member = arg.Substring( 0 , eq ).Trim() , value = arg.Substring( eq + 1 ).Trim() , root = root } );
      }
    }

    private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

    internal static Type FindType( string name )
    {
      Type found;
      if( s_types.TryGetValue( name , out found ) )
      {
        return found;
      }
      foreach( Assembly a in AppDomain.CurrentDomain.GetAssemblies() )
      {
        Type[] types;
        try
        {
          types = a.GetTypes();
        }
        catch( ReflectionTypeLoadException e )
        {
          types = e.Types;
        }
        foreach( Type t in types )
        {
          if( t != null && typeof( Component ).IsAssignableFrom( t ) && ( t.FullName == name || t.Name == name ) )
          {
            found = t;
            break;
          }
        }
        if( found != null )
        {
          break;
        }
      }
      s_types[name] = found;
      return found;
    }

    // Splits at the separator outside brackets and quotes.
    internal static List<string> Split( string text , char separator )
    {
      var parts = new List<string>();
      int depth = 0, start = 0;
      bool quoted = false;
      for( int i = 0; i < text.Length; i++ )
      {
        char c = text[i];
        if( c == '"' )
        {
          quoted = !quoted;
        }
        else if( !quoted && ( c == '(' || c == '[' || c == '{' ) )
        {
          depth++;
        }
        else if( !quoted && ( c == ')' || c == ']' || c == '}' ) )
        {
          depth--;
        }
        else if( !quoted && depth == 0 && c == separator )
        {
          parts.Add( text.Substring( start , i - start ) );
          start = i + 1;
        }
      }
      parts.Add( text.Substring( start ) );
      return parts;
    }

    private static void Assign( Pending p )
    {
      if( p.target is GameObject )
      {
        var go = (GameObject)p.target;
        switch( p.member )
        {
          case "active": go.m_activeSelf = bool.Parse( p.value ); return;
          case "tag": go.m_tag = p.value; return;
          case "layer": go.m_layer = int.Parse( p.value ); return;
        }
        throw new FormatException( "Unknown GameObject value: " + p.member );
      }
      Type type = p.target.GetType();
      for( Type t = type; t != null; t = t.BaseType )
      {
        FieldInfo f = t.GetField( p.member , BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
        if( f != null )
        {
          f.SetValue( p.target , Parse( p.value , f.FieldType , p.root ) );
          return;
        }
        PropertyInfo prop = t.GetProperty( p.member , BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
        if( prop != null && prop.CanWrite )
        {
          prop.SetValue( p.target , Parse( p.value , prop.PropertyType , p.root ) , null );
          return;
        }
      }
      throw new FormatException( "Unknown member " + p.member + " of " + type.Name );
    }

    private static float[] Numbers( string value )
    {
      string[] parts = value.Trim( '(' , ')' ).Split( ',' );
      var result = new float[parts.Length];
      for( int i = 0; i < parts.Length; i++ )
      {
        result[i] = float.Parse( parts[i].Trim() , CultureInfo.InvariantCulture );
      }
      return result;
    }

    internal static object Parse( string value , Type type , GameObject root )
    {
      if( value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' )
      {
        value = value.Substring( 1 , value.Length - 2 );
      }
      if( type == typeof( string ) )
      {
        return value.Replace( "\\n" , "\n" );
      }
      if( type.IsEnum )
      {
        return Enum.Parse( type , value );
      }
      if( type.IsPrimitive )
      {
        return Convert.ChangeType( value , type , CultureInfo.InvariantCulture );
      }
      if( type == typeof( Vector2 ) )
      {
        float[] n = Numbers( value );
        return new Vector2( n[0] , n[1] );
      }
      if( type == typeof( Vector3 ) )
      {
        float[] n = Numbers( value );
        return new Vector3( n[0] , n[1] , n[2] );
      }
      if( type == typeof( Vector4 ) )
      {
        float[] n = Numbers( value );
        return new Vector4( n[0] , n[1] , n[2] , n[3] );
      }
      if( type == typeof( Color ) )
      {
        float[] n = Numbers( value );
        return new Color( n[0] , n[1] , n[2] , n.Length > 3 ? n[3] : 1f );
      }
      if( type == typeof( Quaternion ) )
      {
        float[] n = Numbers( value );
        // Rotations are written as Euler angles in degrees and turned into a quaternion here,
        // whereas Unity's own text assets store the quaternion's x, y, z and w.
        return Quaternion.Euler( n[0] , n[1] , n[2] );
      }
      if( type == typeof( Rect ) )
      {
        float[] n = Numbers( value );
        return new Rect( n[0] , n[1] , n[2] , n[3] );
      }
      if( type.IsArray || ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) ) )
      {
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var items = new List<object>();
        string inner = value.Trim().TrimStart( '[' );
        inner = inner.Substring( 0 , Math.Max( 0 , inner.LastIndexOf( ']' ) ) );
        if( inner.Trim().Length > 0 )
        {
          foreach( string item in Split( inner , ',' ) )
          {
            items.Add( Parse( item.Trim() , element , root ) );
          }
        }
        if( type.IsArray )
        {
          Array array = Array.CreateInstance( element , items.Count );
          for( int i = 0; i < items.Count; i++ )
          {
            array.SetValue( items[i] , i );
          }
          return array;
        }
        var list = (IList)Activator.CreateInstance( type );
        foreach( object item in items )
        {
          list.Add( item );
        }
        return list;
      }
      // An "@" reference is looked up by path below the prefab root, or below the root of the
      // scene object, only once every line has been read, so it may name an object from a later
      // line. Unity's asset files link objects by file ID instead.
      if( value.StartsWith( "@" ) )
      {
        string path = value.Substring( 1 );
        Transform t = path == "." ? root.transform : root.transform.Find( path );
        if( t == null )
        {
          throw new FormatException( "No object at " + value );
        }
        if( type == typeof( GameObject ) )
        {
          return t.gameObject;
        }
        return t.gameObject.GetComponent( type );
      }
      if( value == "null" )
      {
        return null;
      }
      if( type == typeof( Mesh ) )
      {
        return Mesh.Builtin( value );
      }
      if( type == typeof( Material ) )
      {
        return ParseMaterial( value );
      }
      if( type == typeof( Shader ) )
      {
        return Shader.Find( value );
      }
      if( typeof( Texture ).IsAssignableFrom( type ) || type == typeof( Sprite ) || type == typeof( TextAsset ) || type == typeof( GameObject ) )
      {
        // Textures, sprites, text assets and GameObjects are named by a Resources path and loaded
        // when the value is assigned, whereas Unity's assets point at them by GUID and file ID.
        return Resources.Load( value , type );
      }
      if( type == typeof( AudioClip ) )
      {
        // The clip is made from its name alone, with no file read here, whereas a clip reference
        // in Unity loads the clip asset.
        return new AudioClip { name = value };
      }
      if( value.StartsWith( "{" ) )
      {
        return ParseObject( value , type , root );
      }
      return Activator.CreateInstance( type , value );
    }

    // "{field=value; ...}": an object of a [Serializable] class, as a component's field or a list's item.
    private static object ParseObject( string value , Type type , GameObject root )
    {
      object result = Activator.CreateInstance( type , true );
      foreach( string part in Split( value.Trim().Substring( 1 , value.Trim().Length - 2 ) , ';' ) )
      {
        int eq = part.IndexOf( '=' );
        if( eq < 0 )
        {
          continue;
        }
        string name = part.Substring( 0 , eq ).Trim();
        FieldInfo f = type.GetField( name , BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
        if( f == null )
        {
          throw new FormatException( "Unknown member " + name + " of " + type.Name );
        }
        f.SetValue( result , Parse( part.Substring( eq + 1 ).Trim() , f.FieldType , root ) );
      }
      return result;
    }

    // "Name{KEYWORD;_Prop=value}": a material of the named shader with keywords and values.
    private static Material ParseMaterial( string value )
    {
      int brace = value.IndexOf( '{' );
      string shaderName = brace < 0 ? value : value.Substring( 0 , brace );
      var material = new Material( Shader.Find( shaderName ) );
      if( brace < 0 )
      {
        return material;
      }
      foreach( string part in Split( value.Substring( brace + 1 ).TrimEnd( '}' ) , ';' ) )
      {
        string item = part.Trim();
        int eq = item.IndexOf( '=' );
        if( item.Length == 0 )
        {
          continue;
        }
        if( eq < 0 )
        {
          material.EnableKeyword( item );
          continue;
        }
        string name = item.Substring( 0 , eq ), v = item.Substring( eq + 1 );
        float[] n = Numbers( v );
        if( n.Length == 1 )
        {
          material.SetFloat( name , n[0] );
        }
        else if( name.ToLowerInvariant().Contains( "color" ) )
        {
          material.SetColor( name , new Color( n[0] , n[1] , n[2] , n.Length > 3 ? n[3] : 1f ) );
        }
        else
        {
          material.SetVector( name , new Vector4( n[0] , n[1] , n.Length > 2 ? n[2] : 0f , n.Length > 3 ? n[3] : 0f ) );
        }
      }
      return material;
    }
  }
}
