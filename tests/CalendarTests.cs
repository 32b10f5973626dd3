/*
 * Runs the example's scene through the calendar's event and task flows against a temporary watch
 * drive. The tests check the day files written under TRM for events and TSK for tasks, the
 * highlighted days and which dialogs show. Each test builds its own scene with NewScene, opens the
 * calendar, picks a day with Scene.Pick and then calls handlers in the order a user's clicks
 * would.
 */
using System;
using System.IO;
using UI.Dates;
using Xunit;

// The scene's components share EditorMenu.Instance and the console, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CalendarTests
{
    /// <summary>
    /// Only the calendar day matters here, since SerializableDate drops the time of day.
    /// </summary>
    private static readonly DateTime Day = new DateTime(2026, 12, 15);

    /// <summary>The example's scene on a fresh watch drive holding the given day files.</summary>
    private static Scene NewScene(params string[] pathsAndContents)
    {
        // A fresh temporary folder per call keeps the tests from seeing each other's day files.
        string drive = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(drive, "TRM"));
        Directory.CreateDirectory(Path.Combine(drive, "TSK"));
        // Arguments come as path and content pairs, so the step is two; an odd count reads past
        // the end and throws.
        for (int i = 0; i < pathsAndContents.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(drive, pathsAndContents[i]), pathsAndContents[i + 1]);
        }
        // The scene's constructor wires and wakes the components, so the manager's handlers can be
        // called right away.
        return new Scene(drive);
    }

    private static string[] DayFile(Scene scene, string folder) =>
        File.ReadAllLines(Path.Combine(scene.Manager.WatchUploaderManager.WatchDriveName, folder, "261215.txt"));

    /// <summary>
    /// Follows the new-event dialog's order: the name is entered first, then the time fields, then
    /// save.
    /// </summary>
    private static void AddEvent(Scene scene, string name, string hours, string minutes)
    {
        scene.Manager.EventNameInput.text = name;
        scene.Manager.EventNameEntered();
        scene.Manager.HoursInput.text = hours;
        scene.Manager.MinutesInput.text = minutes;
        scene.Manager.SaveEvent();
    }

    [Fact]
    public void EventIsSavedAsTimeAndNameAndAnotherIsAppended()
    {
        Scene scene = NewScene();
        scene.Manager.OpenCalendarForEvents();
        scene.Pick(Day);
        // Hours 9 and minutes 5 are expected to be stored as 0905, each part padded to two digits
        // before the comma and the name.
        AddEvent(scene, "Party", "9", "5");
        Assert.Equal(new[] { "0905,Party" }, DayFile(scene, "TRM"));

        scene.Manager.OpenCalendarForEvents();
        scene.Pick(Day);
        // The picked day now has events, so a second event goes through the new-event button, and
        // the test expects it appended after the first.
        scene.Manager.ShowNewEventDialog();
        AddEvent(scene, "Gym", "18", "30");
        Assert.Equal(new[] { "0905,Party", "1830,Gym" }, DayFile(scene, "TRM"));
    }

    [Fact]
    public void DayWithEventsIsHighlightedAndShowsThem()
    {
        // Picking the day is expected to show each HHMM as HH:MM, the way EventDay.ToString prints
        // it.
        Scene scene = NewScene("TRM/261215.txt", "0930,Dentist\n1800,Dinner");
        scene.Manager.OpenCalendarForEvents();
        Assert.Equal(new SerializableDate[] { Day }, scene.Manager.CalendarDatePicker.SelectedDates);

        scene.Pick(Day);
        Assert.True(scene.Manager.ExistingEventsDialog.activeSelf);
        Assert.Equal("09:30 Dentist\n18:00 Dinner", scene.Manager.ExistingEventsInput.text);
    }

    [Fact]
    public void TaskIsSavedAsNotDone()
    {
        Scene scene = NewScene();
        scene.Manager.OpenCalendarForTasks();
        scene.Pick(Day);
        scene.Manager.TaskNameInput.text = "Call";
        scene.Manager.TaskNameEntered();
        // A new task is expected with the prefix 0000, which the next test's file uses for a task
        // not yet done.
        Assert.Equal(new[] { "0000,Call" }, DayFile(scene, "TSK"));
    }

    [Fact]
    public void DayWithTasksShowsWhetherEachIsDone()
    {
        // Prefix 0001 shows as [x] and 0000 as [ ]; the repeated Milk stays a separate line, in
        // file order.
        Scene scene = NewScene("TSK/261215.txt", "0001,Milk\n0000,Bank\n0000,Milk");
        scene.Manager.OpenCalendarForTasks();
        scene.Pick(Day);
        Assert.Equal("[x] Milk\n[ ] Bank\n[ ] Milk", scene.Manager.ExistingTasksInput.text);

        scene.Manager.ShowNewTaskDialog();
        Assert.True(scene.Manager.NewTaskDialog.activeSelf);
        Assert.False(scene.Manager.ExistingTasksDialog.activeSelf);
    }

    [Fact]
    public void CancelKeepsOnlySavedDaysHighlighted()
    {
        Scene scene = NewScene("TRM/261215.txt", "0930,Dentist");
        scene.Manager.OpenCalendarForEvents();
        // Scene.Pick adds the following day to SelectedDates; cancelling is expected to drop it
        // again, because that day has no file.
        scene.Pick(Day.AddDays(1));
        scene.Manager.CancelDialog(scene.Manager.NewEventDialog);
        Assert.Equal(new SerializableDate[] { Day }, scene.Manager.CalendarDatePicker.SelectedDates);
        Assert.False(scene.Manager.NewEventDialog.activeSelf);

        // Picking Day again adds it a second time, yet after the cancel it must appear only once.
        scene.Pick(Day);
        scene.Manager.CancelDialog(scene.Manager.ExistingEventsDialog);
        Assert.Equal(new SerializableDate[] { Day }, scene.Manager.CalendarDatePicker.SelectedDates);
    }

    [Fact]
    public void EmptyNameKeepsTheDialogOpenAndWritesNothing()
    {
        Scene scene = NewScene();
        scene.Manager.OpenCalendarForEvents();
        scene.Pick(Day);
        // No name was typed, so the dialog is expected to stay open, and no file should be written
        // under either folder.
        scene.Manager.EventNameEntered();
        Assert.True(scene.Manager.NewEventDialog.activeSelf);

        scene.Manager.OpenCalendarForTasks();
        scene.Pick(Day);
        scene.Manager.TaskNameEntered();
        Assert.True(scene.Manager.NewTaskDialog.activeSelf);
        Assert.Empty(Directory.GetFiles(scene.Manager.WatchUploaderManager.WatchDriveName, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public void TimeFieldsAreClampedAndCleaned()
    {
        Scene scene = NewScene();
        // A value of 30 is expected to clamp to 23, a lone minus sign to clear, and 07 to come
        // back as 7.
        scene.Manager.HoursInput.text = "30";
        scene.Manager.MinutesInput.text = "-";
        scene.Manager.ValidateHoursInput();
        scene.Manager.ValidateMinutesInput();
        Assert.Equal("23", scene.Manager.HoursInput.text);
        Assert.Equal("", scene.Manager.MinutesInput.text);

        scene.Manager.MinutesInput.text = "07";
        scene.Manager.ValidateMinutesInput();
        Assert.Equal("7", scene.Manager.MinutesInput.text);
    }

    [Fact]
    public void MisnamedFileFailsTheReloadAndIsLogged()
    {
        Scene scene = NewScene("TRM/261215.txt", "0930,Dentist");
        scene.Manager.OpenCalendarForEvents();
        string drive = scene.Manager.WatchUploaderManager.WatchDriveName;
        File.WriteAllText(Path.Combine(drive, "TRM/261216.txt"), "1000,Walk");
        // A file name that is no day is expected to make the reload fail.
        File.WriteAllText(Path.Combine(drive, "TRM/notes.txt"), "");

        // Debug.LogException writes to the console, so a StringWriter catches it. The real console
        // is put back before the asserts.
        TextWriter output = Console.Out;
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        scene.Manager.OpenCalendarForEvents();
        Console.SetOut(output);

        Assert.Contains("FormatException", console.ToString());
        // After the failed reload only Day stays highlighted; the next day's file is not added.
        Assert.Equal(new SerializableDate[] { Day }, scene.Manager.CalendarDatePicker.SelectedDates);
    }

    [Fact]
    public void MissingDriveShowsNoDaysAndTheNewEntryDialogs()
    {
        // A folder named by a new Guid is never created, so the watch drive is missing.
        Scene scene = new Scene(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        scene.Manager.OpenCalendarForEvents();
        Assert.Empty(scene.Manager.CalendarDatePicker.SelectedDates);
        scene.Pick(Day);
        Assert.True(scene.Manager.NewEventDialog.activeSelf);

        scene.Manager.OpenCalendarForTasks();
        scene.Pick(Day);
        Assert.True(scene.Manager.NewTaskDialog.activeSelf);
    }
}
