/*
 * Runs a calendar UI that adds events and tasks to a watch drive, with one text file per day named
 * yyMMdd.txt in the TRM or TSK folder and one line per entry. Opening the calendar picks the flow,
 * clears the name input and reloads every day that already has a file, so the picker can mark
 * those days. Choosing a date opens either the day's list or a dialog for a new entry. Events then
 * pass through a name dialog and an hour/minute dialog before SaveEvent, while a task is saved as
 * soon as its name is entered. The fields set in earlier steps (flow, the date strings, eventName,
 * lastSelectedDate) are read by later handlers, so DateSelected must run before the name and save
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ListExtended;
using UI.Dates;
using UnityEngine;
using UnityEngine.UI;

public class EventsAndTasksManager : MonoBehaviour
{
    /// <summary>
    /// These folder names are also the keys Refresh switches on to pick which data to load.
    /// </summary>
    private const string WatchCalendarFolder = "TRM";
    private const string WatchTasksFolder = "TSK";

    public GameObject Calendar;
    public DatePicker CalendarDatePicker;
    public AlrerixWatchUploader WatchUploaderManager;

    public GameObject BackgroundOverlay;
    public GameObject EventCalendarTitle;
    public GameObject TasksCalendarTitle;
    public GameObject NewEventDialog;
    public InputField EventNameInput;
    public GameObject HourEventDialog;
    public InputField HoursInput;
    public InputField MinutesInput;
    public GameObject ExistingEventsDialog;
    public TMPro.TMP_InputField ExistingEventsInput;
    public GameObject NewTaskDialog;
    public InputField TaskNameInput;
    public GameObject ExistingTasksDialog;
    public TMPro.TMP_InputField ExistingTasksInput;

    /// <summary>
    /// eventDate and taskDate are set in DateSelected and become the file name in Save. eventName
    /// is set in EventNameEntered and read by SaveEvent.
    /// </summary>
    private string eventDate; //yyMMdd
    private string eventName;
    private string eventHour;
    private string eventMinutes;
    private string taskDate;

    /// <summary>
    /// Set by the two Open methods, and decides the branch taken in DateSelected and CancelDialog.
    /// </summary>
    private CalendarFlow flow;
    /// <summary>
    /// Kept so that CancelDialog can remove this date from the picker's selection.
    /// </summary>
    private DateTime lastSelectedDate;
    /// <summary>
    /// These caches are filled by the Reload methods. DateSelected checks them without reading the
    /// drive again.
    /// </summary>
    private List<EventDay> existingEvents = new List<EventDay>();
    private List<TaskDay> existingTasks = new List<TaskDay>();


    public void OpenCalendarForEvents()
    {
        flow = CalendarFlow.NewEvent;

        EventNameInput.text = string.Empty;

        BackgroundOverlay.SetActive(true);
        EventCalendarTitle.SetActive(true);
        Calendar.SetActive(true);

        Refresh(WatchCalendarFolder);
    }

    public void OpenCalendarForTasks()
    {
        flow = CalendarFlow.NewTask;

        TaskNameInput.text = string.Empty;

        BackgroundOverlay.SetActive(true);
        TasksCalendarTitle.SetActive(true);
        Calendar.SetActive(true);

        Refresh(WatchTasksFolder);
    }

    private void Refresh(string watchFolderName)
    {
        // Clear selected dates.
        CalendarDatePicker.SelectedDates.Clear();

        // Any folder name other than the two constants leaves the picker with no selected dates.
        switch (watchFolderName)
        {
            case WatchCalendarFolder:
                ReloadEvents();
                CalendarDatePicker.SelectedDates.AddRange(existingEvents.Select(x => x.Date));
                break;
            case WatchTasksFolder:
                ReloadTasks();
                CalendarDatePicker.SelectedDates.AddRange(existingTasks.Select(x => x.Date));
                break;
        }

        CalendarDatePicker.UpdateDisplay();
    }

    private void ReloadEvents()
    {
        // If the drive or folder cannot be read, the exception is only logged and existingEvents
        // keeps its previous value, which is empty before the first successful load.
        try
        {
            string driveName = WatchUploaderManager.GetWatchDriveName();
            string calendarPath = Path.Combine(driveName, WatchCalendarFolder);

            // Each file name without its extension must parse as a two-digit year, month and day.
            // One name that fails to parse throws and ends the whole reload.
            existingEvents = Directory.GetFiles(calendarPath).Select(p =>
            {
                string date = Path.GetFileNameWithoutExtension(p);
                SerializableDate serializableDate = new SerializableDate(DateTime.ParseExact(date, "yyMMdd", CultureInfo.InvariantCulture));

                // Each line becomes one event string that keeps its "HHmm," prefix from SaveEvent.
                string[] events = File.ReadAllLines(Path.Combine(calendarPath, $"{date}.txt"));
                return new EventDay
                {
                    Date = serializableDate,
                    Events = events.ToList()
                };
            }).ToList();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Each line is read as a four-character status, a comma at index 4, and the name after it. A
    /// line shorter than five characters throws and ends the whole reload.
    /// </summary>
    private void ReloadTasks()
    {
        try
        {
            string driveName = WatchUploaderManager.GetWatchDriveName();
            string tasksPath = Path.Combine(driveName, WatchTasksFolder);

            existingTasks = Directory.GetFiles(tasksPath).Select(p =>
            {
                string date = Path.GetFileNameWithoutExtension(p);
                SerializableDate serializableDate = new SerializableDate(DateTime.ParseExact(date, "yyMMdd", CultureInfo.InvariantCulture));

                string[] tasksWithStatus = File.ReadAllLines(Path.Combine(tasksPath, $"{date}.txt"));
                // For example, "0001,Buy milk" becomes ("Buy milk", true), while "0000,Buy milk"
                // or any other prefix gives false.
                return new TaskDay
                {
                    Date = serializableDate,
                    //Save task name with checkbox status (if done). Convert format to name and status pairs
                    Tasks = tasksWithStatus.Select(t => new KeyValuePair<string, bool>(
                        t.Substring(5, t.Length - 5), t.Substring(0, 4) == "0001"))
                        .ToList()
                };
            }).ToList();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void DateSelected(DateTime selectedDate)
    {
        // Stored before the branch so that a later cancel can remove this date from the picker.
        lastSelectedDate = selectedDate;

        switch (flow)
        {
            case CalendarFlow.NewEvent:
                eventDate = selectedDate.ToString("yyMMdd", CultureInfo.InvariantCulture);

                // Each day's date is converted to DateTime and compared with the chosen date. A
                // match shows that day's entries, and no match opens the name dialog.
                EventDay existingEvent = existingEvents.FirstOrDefault(e => (DateTime)e.Date == selectedDate);

                if (existingEvent != null)
                {
                    ExistingEventsDialog.SetActive(true);
                    ExistingEventsInput.text = existingEvent.ToString();
                }
                else
                {
                    NewEventDialog.SetActive(true);
                }
                break;
            case CalendarFlow.NewTask:
                taskDate = selectedDate.ToString("yyMMdd", CultureInfo.InvariantCulture);

                TaskDay existingTask = existingTasks.FirstOrDefault(t => (DateTime)t.Date == selectedDate);

                if (existingTask != null)
                {
                    ExistingTasksDialog.SetActive(true);
                    ExistingTasksInput.text = existingTask.ToString();
                }
                else
                {
                    // ShowNewTaskDialog also hides the existing-tasks dialog, so the same path
                    // works from either dialog.
                    ShowNewTaskDialog();
                }
                break;
        } 
        Debug.Log($"Date selected: {selectedDate.ToShortDateString()}");
    }

    public void ShowNewTaskDialog()
    {
        ExistingTasksDialog.SetActive(false);
        NewTaskDialog.SetActive(true);
    }

    public void ShowNewEventDialog()
    {
        ExistingEventsDialog.SetActive(false);
        NewEventDialog.SetActive(true);
    }

    public void EventNameEntered()
    {
        eventName = EventNameInput.text;

        // An empty name leaves the dialog open, but a name made only of spaces is accepted.
        if (string.IsNullOrEmpty(eventName)) { return; }

        NewEventDialog.SetActive(false);
        HourEventDialog.SetActive(true);

        // Fills in the current local time without padding, so 9:05 gives "9" and "5". SaveEvent
        // pads them later.
        DateTime now = DateTime.Now;
        HoursInput.text = now.Hour.ToString();
        MinutesInput.text = now.Minute.ToString();
    }

    public void TaskNameEntered()
    {
        string taskName = TaskNameInput.text;

        if (string.IsNullOrEmpty(taskName)) { return; }

        //Save with status
        Save(WatchTasksFolder, taskDate, $"0000,{taskName}");
        // New tasks are written with the status "0000", which ReloadTasks reads as false.
        // existingTasks stays as it is until the next Refresh.
        NewTaskDialog.SetActive(false);

        CloseCalendar();
    }

    /// <summary>
    /// Builds the path drive/folder/date.txt. To append, it reads every line, adds one and rewrites
    /// the file. A new file is written with no trailing newline. Exceptions here are not caught.
    /// </summary>
    private void Save(string what, string date, string content)
    {
        string driveName = WatchUploaderManager.GetWatchDriveName();
        string path = Path.Combine(driveName, what);
        string watchFile = Path.Combine(path, $"{date}.txt");

        if(File.Exists(watchFile)) // If there are already events, just write new line
        {
            List<string> events = File.ReadAllLines(watchFile).ToList();
            events.Add(content);
            File.WriteAllLines(watchFile, events);
        }
        else // If there are no existing events, create a new file
        {
            File.WriteAllText(watchFile, content);
        }
    }

    public void SaveEvent()
    {
        // These texts have already been clamped by ValidateTimeInputField as the user typed.
        eventHour = HoursInput.text;
        eventMinutes = MinutesInput.text;

        Debug.Log($"Event: {eventName} at: {eventHour}:{eventMinutes}");

        // Pads to two digits, so hour "9" and minute "5" give the line "0905,name", and an empty
        // field gives "00".
        eventHour = eventHour.PadLeft(2, '0');
        eventMinutes = eventMinutes.PadLeft(2, '0');

        Save(WatchCalendarFolder, eventDate, $"{eventHour}{eventMinutes},{eventName}");
        HourEventDialog.SetActive(false);

        CloseCalendar();
    }

    public void CancelDialog(GameObject dialog)
    {
        // Removes only the cancelled date. Refresh then reloads from the drive, so a date that
        // already has entries is marked again. The calendar and its title stay open.
        CalendarDatePicker.SelectedDates.Remove(lastSelectedDate);
        
        switch (flow)
        {
            case CalendarFlow.NewEvent:
                Refresh(WatchCalendarFolder);
                break;
            case CalendarFlow.NewTask:
                Refresh(WatchTasksFolder);
                break;
        }

        dialog.SetActive(false);
        BackgroundOverlay.SetActive(false);
    }

    /// <summary>
    /// Hides both titles whatever the flow. Callers hide their own dialog before calling this.
    /// </summary>
    public void CloseCalendar()
    {
        EventCalendarTitle.SetActive(false);
        TasksCalendarTitle.SetActive(false);
        Calendar.SetActive(false);
        BackgroundOverlay.SetActive(false);
    }

    #region Event

    public void ValidateHoursInput()
    {
        ValidateTimeInputField(HoursInput, 23);
    }

    public void ValidateMinutesInput()
    {
        ValidateTimeInputField(MinutesInput, 59);
    }

    #endregion

    /// <summary>
    /// Examples: "-" clears the field; "07" becomes "7"; "75" with a max of 59 becomes "59"; "007"
    /// parses to 7. Only the upper bound is applied.
    /// </summary>
    private void ValidateTimeInputField(InputField input, int maxRange)
    {
        string text = input.text;
        if (string.IsNullOrEmpty(text)) { return; }
        if (text == "-")
        {
            input.text = string.Empty;
            return;
        }

        if (text.Length == 2 && text[0] == '0')
        {
            text = text.Remove(0, 1);
        }

        int value = int.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        input.text = (value > maxRange ? maxRange : value).ToString();
    }
}
