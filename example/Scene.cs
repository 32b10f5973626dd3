using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Images;
using TMPro;
using UI.Dates;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the scene built in code, its components woken, and what a click or a keystroke does.
/// </summary>
public class Scene
{
    public readonly EventsAndTasksManager Manager = new EventsAndTasksManager();
    public readonly TMP_InputField MainText = new TMP_InputField { text = "Hi <sprite name=\"cat\"> and <sprite name=\"dog\">!" };
    public readonly ImageTextEditor ImageTextEditor = new ImageTextEditor();
    // What a click can reach, by name: the manager and one bar item per image.
    public readonly Dictionary<string, MonoBehaviour> Objects = new Dictionary<string, MonoBehaviour>();

    public Scene(string watchDrive)
    {
        foreach (FieldInfo field in typeof(EventsAndTasksManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(InputField) || field.FieldType == typeof(TMP_InputField))
            {
                field.SetValue(Manager, Activator.CreateInstance(field.FieldType));
            }
        }
        Manager.CalendarDatePicker = new DatePicker();
        Manager.WatchUploaderManager = new AlrerixWatchUploader { WatchDriveName = watchDrive };

        var textEditManager = new TextEditManager { mainTextInputField = MainText };
        var officeManager = new AlrerixOfficeManager { textEditManager = textEditManager };
        var editorMenu = new EditorMenu { officeManager = officeManager };
        Objects["Manager"] = Manager;
        Objects["cat"] = new ImageBarItemController { ImageName = "cat", ImageTextEditor = ImageTextEditor };
        Objects["dog"] = new ImageBarItemController { ImageName = "dog", ImageTextEditor = ImageTextEditor };

        var components = new MonoBehaviour[] { Manager.WatchUploaderManager, textEditManager, officeManager, editorMenu,
            new ImageModesDisabler { editorMenu = editorMenu }, ImageTextEditor }.Concat(Objects.Values);
        foreach (MonoBehaviour component in components)
        {
            component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }
    }

    private object Field(string name) => typeof(EventsAndTasksManager).GetField(name).GetValue(Manager);

    /// <summary>A button: calls the public handler by name, with a scene object as its argument where it takes one.</summary>
    public void Click(string target, string handler, string argument = null)
    {
        MethodInfo method = Objects[target].GetType().GetMethod(handler);
        method.Invoke(Objects[target], method.GetParameters().Length == 0 ? null : new[] { Field(argument) });
    }

    public void Type(string inputField, string text)
    {
        object field = Field(inputField);
        if (field is InputField input) { input.text = text; } else { ((TMP_InputField)field).text = text; }
    }

    /// <summary>A day picked in the calendar, as the date picker reports it.</summary>
    public void Pick(DateTime day)
    {
        Manager.CalendarDatePicker.SelectedDates.Add(day);
        Manager.DateSelected(day);
    }

    /// <summary>A click in the main text: the caret goes to the index, then the handler wired to the text runs.</summary>
    public void ClickMainText(int index)
    {
        MainText.selectionStringAnchorPosition = MainText.selectionStringFocusPosition = index;
        MainText.selectionAnchorPosition = MainText.selectionFocusPosition = index;
        ImageTextEditor.MainTextClicked();
    }

    public void Print()
    {
        FieldInfo[] fields = typeof(EventsAndTasksManager).GetFields();
        Console.WriteLine("shown: " + string.Join(", ", fields.Where(f => f.GetValue(Manager) is GameObject o && o.activeSelf).Select(f => f.Name)));
        foreach (FieldInfo field in fields)
        {
            object value = field.GetValue(Manager);
            string text = (value as InputField)?.text ?? (value as TMP_InputField)?.text;
            if (!string.IsNullOrEmpty(text)) { Console.WriteLine($"{field.Name}: {text.Replace("\n", " | ")}"); }
        }
        Console.WriteLine("main text: " + MainText.text);
        Console.WriteLine("bar items: " + string.Join(", ", Objects.Where(o => o.Value is ImageBarItemController && !o.Value.gameObject.destroyed).Select(o => o.Key)));
    }
}
