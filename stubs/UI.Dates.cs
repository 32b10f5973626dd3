// Stand-in for the UI.Dates date picker add-on for Unity: only the members the scripts call.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace UI.Dates
{
    /// <summary>A calendar day; two of the same day are equal.</summary>
    public readonly record struct SerializableDate
    {
        private readonly DateTime date;

        public SerializableDate(DateTime date)
        {
            this.date = date.Date;
        }

        public static implicit operator SerializableDate(DateTime date) => new SerializableDate(date);

        public static explicit operator DateTime(SerializableDate date) => date.date;
    }

    public class DatePicker
    {
        public Collection<SerializableDate> SelectedDates = new Collection<SerializableDate>();

        /// <summary>Draws the calendar with its selected days highlighted: here, prints them.</summary>
        public void UpdateDisplay()
        {
            Console.WriteLine("calendar highlights: " + string.Join(", ", SelectedDates.Select(d => ((DateTime)d).ToString("yyyy-MM-dd"))));
        }
    }
}
