namespace AnimatSpace
{
    /// <summary>
    /// The tween an AnimateClass describes: a show after a time, a move, a turn or a scale.
    /// </summary>
    public enum AnimatExcuteType
    {
        Fade,
        Move,
        Rotate,
        Scale,
    }
}
