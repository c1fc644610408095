// Stand-in for Unity's rendering types (Unity is not here): nothing is drawn. Meshes keep their bounds, renderers
// give world bounds from the mesh and the transform, materials keep their shader, keywords and property values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public sealed class Mesh : Object
  {
    private static Dictionary<string, Mesh> s_builtin = new Dictionary<string, Mesh>();

    public Bounds bounds { get; set; }

    // The plain format's art: "cube" (1 x 1 x 1) and "quad" (1 x 1, facing -z), centred on the origin.
    internal static Mesh Builtin( string name )
    {
      Mesh mesh;
      if( !s_builtin.TryGetValue( name , out mesh ) )
      {
        mesh = new Mesh();
        mesh.name = name;
        mesh.bounds = new Bounds( Vector3.zero , name == "quad" ? new Vector3( 1f , 1f , 0f ) : Vector3.one );
        s_builtin[name] = mesh;
      }
      return mesh;
    }
  }

  public sealed class MeshFilter : Component
  {
    public Mesh sharedMesh;

    public Mesh mesh
    {
      // Reading mesh gives the shared mesh itself in this stub, so a change to it reaches every
      // filter using it; Unity instead makes and keeps a copy for this filter on first read.
      get { return sharedMesh; }
      set { sharedMesh = value; }
    }
  }

  public class Renderer : Component
  {
    [SerializeField] private bool m_Enabled = true;
    [SerializeField] private Material[] m_Materials = new Material[0];
    [NonSerialized] private bool m_instanced;

    public bool enabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }

    public Material sharedMaterial
    {
      get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
      set { sharedMaterials = new[] { value }; }
    }

    public Material[] sharedMaterials
    {
      get { return (Material[])m_Materials.Clone(); }
      set
      {
        m_Materials = (Material[])value.Clone();
        m_instanced = false;
      }
    }

    // The renderer's own copies, made on first use and named "<name> (Instance)", as Unity does.
    public Material material
    {
      get
      {
        Material[] all = materials;
        return all.Length > 0 ? all[0] : null;
      }
      set { sharedMaterial = value; }
    }

    public Material[] materials
    {
      get
      {
        if( !m_instanced )
        {
          m_instanced = true;
          for( int i = 0; i < m_Materials.Length; i++ )
          {
            if( m_Materials[i] != null )
            {
              Material copy = new Material( m_Materials[i] );
              copy.name = m_Materials[i].name + " (Instance)";
              m_Materials[i] = copy;
            }
          }
        }
        return (Material[])m_Materials.Clone();
      }
      set { sharedMaterials = value; }
    }

    internal virtual Bounds LocalBounds
    {
      get
      {
        MeshFilter filter = GetComponent<MeshFilter>();
        return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds( Vector3.zero , Vector3.zero );
      }
    }

    // World bounds: the local bounds' corners through the transform.
    public Bounds bounds
    {
      get
      {
        Bounds local = LocalBounds;
        Vector3 min = local.min, max = local.max;
        var world = new Bounds( transform.TransformPoint( min ) , Vector3.zero );
        for( int i = 1; i < 8; i++ )
        {
          world.Encapsulate( transform.TransformPoint( new Vector3( ( i & 1 ) != 0 ? max.x : min.x , ( i & 2 ) != 0 ? max.y : min.y , ( i & 4 ) != 0 ? max.z : min.z ) ) );
        }
        return world;
      }
    }
  }

  public sealed class MeshRenderer : Renderer
  {
  }

  public sealed class Shader : Object
  {
    private static Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

    public static Shader Find( string name )
    {
      Shader shader;
      // Any name gives a shader in this stub, made and cached on first request, whereas Unity's
      // Shader.Find returns null for a shader it cannot find.
      if( !s_shaders.TryGetValue( name , out shader ) )
      {
        shader = new Shader();
        shader.name = name;
        s_shaders[name] = shader;
      }
      return shader;
    }
  }

  public class Material : Object
  {
    public Shader shader;
    private HashSet<string> m_keywords = new HashSet<string>();
    private Dictionary<string, object> m_values = new Dictionary<string, object>();

    public Material( Shader shader )
    {
      this.shader = shader;
      name = shader != null ? shader.name : string.Empty;
    }

    public Material( Material source )
    {
      shader = source.shader;
      name = source.name;
      m_keywords = new HashSet<string>( source.m_keywords );
      m_values = new Dictionary<string, object>( source.m_values );
    }

    private Material()
    {
    }

    public Color color
    {
      get { return GetColor( "_Color" ); }
      set { SetColor( "_Color" , value ); }
    }

    public Texture mainTexture
    {
      get { return GetTexture( "_MainTex" ); }
      set { SetTexture( "_MainTex" , value ); }
    }

    public void EnableKeyword( string keyword ) { m_keywords.Add( keyword ); }
    public void DisableKeyword( string keyword ) { m_keywords.Remove( keyword ); }
    public bool IsKeywordEnabled( string keyword ) { return m_keywords.Contains( keyword ); }

    // A property exists once the material holds a value for it.
    public bool HasProperty( string name ) { return m_values.ContainsKey( name ); }

    private T Get<T>( string name )
    {
      object v;
      return m_values.TryGetValue( name , out v ) && v is T ? (T)v : default( T );
    }

    public float GetFloat( string name )
    {
      object v;
      if( m_values.TryGetValue( name , out v ) )
      {
        return v is int ? (int)v : v is float ? (float)v : 0f;
      }
      return 0f;
    }

    public int GetInt( string name ) { return (int)GetFloat( name ); }
    public Color GetColor( string name ) { return Get<Color>( name ); }
    public Vector4 GetVector( string name ) { return Get<Vector4>( name ); }
    public Texture GetTexture( string name ) { return Get<Texture>( name ); }

    public void SetFloat( string name , float value ) { m_values[name] = value; }
    public void SetInt( string name , int value ) { m_values[name] = (float)value; }
    public void SetColor( string name , Color value ) { m_values[name] = value; }
    public void SetVector( string name , Vector4 value ) { m_values[name] = value; }
    public void SetTexture( string name , Texture value ) { m_values[name] = value; }

    /// <summary>
    /// The scale is kept under its own key in this stub, so GetVector on the name plus "_ST" does
    /// not see it, whereas in Unity the scale is the x and y of that vector.
    /// </summary>
    public void SetTextureScale( string name , Vector2 value ) { m_values[name + "_ST.scale"] = value; }
  }

  public class Texture : Object
  {
    public virtual int width { get; set; }
    public virtual int height { get; set; }
  }

  public sealed class Texture2D : Texture
  {
    public Texture2D( int width , int height )
    {
      this.width = width;
      this.height = height;
    }
  }

  public sealed class Sprite : Object
  {
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }

    /// <summary>
    /// The pivot argument is dropped in this stub, whereas Unity keeps it as the sprite's pivot.
    /// </summary>
    public static Sprite Create( Texture2D texture , Rect rect , Vector2 pivot )
    {
      var sprite = new Sprite();
      sprite.texture = texture;
      sprite.rect = rect;
      sprite.name = texture != null ? texture.name : string.Empty;
      return sprite;
    }
  }

  public class TextAsset : Object
  {
    private string m_text;

    public TextAsset( string text )
    {
      m_text = text;
    }

    public string text { get { return m_text; } }

    public override string ToString() { return m_text; }
  }

  public enum LightType
  {
    Spot = 0,
    Directional = 1,
    Point = 2,
    Area = 3,
  }

  public enum LightRenderMode
  {
    Auto = 0,
    ForcePixel = 1,
    ForceVertex = 2,
  }

  public sealed class Light : Behaviour
  {
    public LightType type = LightType.Point;
    public Color color = Color.white;
    public float intensity = 1f;
    public float range = 10f;
    public float spotAngle = 30f;
    public int cullingMask = -1;
    public LightRenderMode renderMode;
  }

  public sealed class Camera : Behaviour
  {
    public float fieldOfView = 60f;
    public int cullingMask = -1;

    // The first enabled camera tagged "MainCamera".
    public static Camera main
    {
      get
      {
        foreach( GameObject go in GameObject.FindGameObjectsWithTag( "MainCamera" ) )
        {
          Camera cam = go.GetComponent<Camera>();
          if( cam != null && cam.enabled )
          {
            return cam;
          }
        }
        return null;
      }
    }
  }

  public sealed class AudioClip : Object
  {
    public float length { get; internal set; }
  }

  public sealed class AudioSource : Behaviour
  {
    public AudioClip clip;
    public bool loop;
    [NonSerialized] private bool m_playing;

    public bool isPlaying { get { return m_playing && clip != null && isActiveAndEnabled; } }

    /// <summary>
    /// Playing stops only on Stop in this stub, whereas in Unity a clip that does not loop stops by
    /// itself at its end and isPlaying turns false.
    /// </summary>
    public void Play() { m_playing = true; }
    public void Stop() { m_playing = false; }
  }

  public sealed class LODGroup : Component
  {
  }

  public class Collider : Component
  {
    [SerializeField] private bool m_Enabled = true;

    public bool enabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }
  }

  public sealed class BoxCollider : Collider
  {
    public Vector3 center;
    public Vector3 size = Vector3.one;
  }

  public sealed class ParticleSystem : Component
  {
    [SerializeField] private MinMaxCurve m_startSize = new MinMaxCurve( 1f , 1f );

    public MainModule main { get { return new MainModule( this ); } }

    public struct MainModule
    {
      private ParticleSystem m_System;

      internal MainModule( ParticleSystem system )
      {
        m_System = system;
      }

      public MinMaxCurve startSize
      {
        get { return m_System.m_startSize; }
        set { m_System.m_startSize = value; }
      }
    }

    // As in Unity: a single constant is kept as constantMax (constantMin stays 0), in Constant mode.
    [Serializable]
    public struct MinMaxCurve
    {
      public ParticleSystemCurveMode mode;
      public float constantMin;
      public float constantMax;

      public MinMaxCurve( float min , float max )
      {
        mode = ParticleSystemCurveMode.TwoConstants;
        constantMin = min;
        constantMax = max;
      }

      public MinMaxCurve( float constant ) : this( 0f , constant )
      {
        mode = ParticleSystemCurveMode.Constant;
      }

      public float constant { get { return constantMax; } }
    }
  }

  public enum ParticleSystemCurveMode
  {
    Constant = 0,
    Curve = 1,
    TwoCurves = 2,
    TwoConstants = 3,
  }

  [RequireComponent( typeof( RectTransform ) )]
  public sealed class Canvas : Behaviour
  {
    public int sortingOrder;
  }

  public sealed class CanvasRenderer : Component
  {
    [SerializeField] private Color m_color = Color.white;

    public void SetColor( Color color ) { m_color = color; }
  }
}
