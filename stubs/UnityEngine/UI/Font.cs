// Stand-in for UnityEngine.Font, FontStyle and CharacterInfo (Unity is not here). No glyph is drawn: a glyph's
// advance is half the font size for narrow characters and the full size for CJK and other wide ones, which is
// about what a UI font gives, so that labels sized from the advances come out plausible.
namespace UnityEngine
{
  public sealed class Font : Object
  {
    // What a Text holds when nothing else is set: Unity's built-in Arial.
    internal static readonly Font s_Arial = new Font( "Arial" );

    public Font()
    {
    }

    public Font( string name )
    {
      this.name = name;
    }

    // Every glyph is always at hand here, so there is nothing to render into the texture.
    public void RequestCharactersInTexture( string characters , int size , FontStyle style )
    {
    }

    // False, with an empty info, for a control character, which has no glyph.
    public bool GetCharacterInfo( char ch , out CharacterInfo info , int size )
    {
      info = new CharacterInfo();
      if( char.IsControl( ch ) )
      {
        return false;
      }
      info.advance = IsWide( ch ) ? size : Mathf.RoundToInt( size * 0.5f );
      return true;
    }

    // CJK scripts, symbols and full-width forms take a full em.
    private static bool IsWide( char ch )
    {
      return ( ch >= '\u1100' && ch <= '\u115F' ) || ( ch >= '\u2E80' && ch <= '\uA4CF' ) || ( ch >= '\uAC00' && ch <= '\uD7A3' ) ||
             ( ch >= '\uF900' && ch <= '\uFAFF' ) || ( ch >= '\uFE30' && ch <= '\uFE4F' ) || ( ch >= '\uFF00' && ch <= '\uFF60' ) ||
             ( ch >= '\uFFE0' && ch <= '\uFFE6' );
    }
  }

  public enum FontStyle
  {
    Normal = 0,
    Bold = 1,
    Italic = 2,
    BoldAndItalic = 3,
  }

  public struct CharacterInfo
  {
    public int advance { get; set; }
  }
}
