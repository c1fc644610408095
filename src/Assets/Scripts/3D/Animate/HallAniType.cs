namespace AnimatSpace
{
    /// <summary>
    /// How a hall part's stand-in grows: None (the part itself moves in), scaled up from the floor (down to up),
    /// scaled out sideways, or shown at the end of its time.
    /// </summary>
    public enum HallAniType
    {
        None,
        Scale_DU,
        Scale_LR,
        Scale_RL,
        Fade,
    }
}
