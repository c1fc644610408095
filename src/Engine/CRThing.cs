namespace FenvoVan
{
    /// <summary>
    /// A thing placed in the plan (door, pillar, stage, table ...). The plan-model work fills its members.
    /// </summary>
    public class CRThing
    {
    }
}
