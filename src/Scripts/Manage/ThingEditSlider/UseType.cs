// Who edits the materials: Major when a raw thing is edited in the thing editor, Ordinary otherwise.
public enum UseType
{
    /// <summary>
    /// Major is 0, so a field of this type that is never set holds Major.
    /// </summary>
    Major,
    Ordinary,
}
