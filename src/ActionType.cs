/// <summary>
/// Names four kinds of action: Clone, Event, Arrive and Wait.
/// </summary>
public enum ActionType
{
    Clone,
    Event,
    Arrive,
    Wait

}
