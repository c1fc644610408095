/// <summary>
/// The type of FindUIObject's inspector field cONTROL_EVENT; nothing reads that field, so no value is named.
/// </summary>
public enum CONTROL_EVENT
{
}
