/// <summary>
/// What happened to a thing, as ThingManager.DoThingEvent tells the handlers registered with RegisterThingEvent.
/// </summary>
public enum ThingEventType
{
    Create = 0,
}
