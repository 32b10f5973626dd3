using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Reads one user action a line and prints what the screen now shows:
//   click TARGET HANDLER [OBJECT]   click Manager OpenCalendarForEvents, click Manager CancelDialog NewEventDialog, click cat DeleteImage
//   type INPUTFIELD [TEXT]          type EventNameInput Party
//   pick yyyy-MM-dd                 a day picked in the calendar
//   caret INDEX                     a click in the main text
var scene = new Scene(args[0]);
scene.Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ');
    try
    {
        switch (words[0])
        {
            case "click": scene.Click(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "type": scene.Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "pick": scene.Pick(DateTime.ParseExact(words[1], "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
            case "caret": scene.ClickMainText(int.Parse(words[1])); break;
            default: Console.WriteLine("? click, type, pick or caret"); continue;
        }
    }
    catch (Exception e)
    {
        // Unity logs what a handler throws and goes on.
        Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
    }
    scene.Print();
}
