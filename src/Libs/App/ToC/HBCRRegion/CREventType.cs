namespace FenvoVan
{
    /// <summary>
    /// The kind of change a plan object reports to its listeners.
    /// </summary>
    public enum CREventType
    {
        Add,
        Delete,
        Modify,
        Moving,
    }
}
