using System.Collections.Generic;
using System.Linq;
using UI.Dates;

/// <summary>
/// A day's tasks, each name with whether it is done.
/// </summary>
public class TaskDay
{
    public SerializableDate Date;
    public List<KeyValuePair<string, bool>> Tasks;

    public override string ToString()
    {
        return string.Join("\n", Tasks.Select(t => $"[{(t.Value ? "x" : " ")}] {t.Key}"));
    }
}
