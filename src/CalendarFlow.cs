/// <summary>
/// What the calendar was opened for.
/// </summary>
public enum CalendarFlow
{
    NewEvent,
    NewTask
}
