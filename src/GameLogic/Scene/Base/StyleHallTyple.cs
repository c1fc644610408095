using System.Collections.Generic;

/// <summary>
/// The styles of one kind of hall part; the first is the default.
/// </summary>
public class StyleHallTyple
{
    public List<StylePrefab> multiStyles = new List<StylePrefab>();

    /// <summary>
    /// The style of that name; when there is none, the default if useDefault, else null.
    /// </summary>
    public StylePrefab GetStylePrefab(string styleName, bool useDefault = false)
    {
        if (!string.IsNullOrEmpty(styleName))
        {
            foreach (StylePrefab style in multiStyles)
            {
                if (style.styleName == styleName)
                {
                    return style;
                }
            }
        }
        if (useDefault && multiStyles.Count > 0)
        {
            return multiStyles[0];
        }
        return null;
    }
}
