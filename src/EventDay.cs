using System.Collections.Generic;
using System.Linq;
using UI.Dates;

/// <summary>
/// A day's events as read from its file, one "HHMM,name" line per event.
/// </summary>
public class EventDay
{
    public SerializableDate Date;
    public List<string> Events;

    public override string ToString()
    {
        return string.Join("\n", Events.Select(e => $"{e.Substring(0, 2)}:{e.Substring(2, 2)} {e.Substring(5)}"));
    }
}
