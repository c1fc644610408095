namespace DrawLineUtility
{
    /// <summary>
    /// The type of AlgorithmUtility.rectShap, an inspector field that no code reads; no value is used.
    /// </summary>
    public enum RectShapType
    {
    }
}
