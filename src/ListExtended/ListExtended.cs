/*
 * Finds every position of a substring in a string, and adds items to any ICollection while
 * skipping ones already present.
 */
using System;
using System.Collections.Generic;

namespace ListExtended
{
    /**
     *  Searches the specified string and returns a list with all indexes where substring occurs
    **/
    public static class ListExtended
    {
        public static List<int> AllIndexesOf(this string str, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException("the string to find may not be empty", "value");
            }
            List<int> indexes = new List<int>();

            // Jumps past each match, so matches never overlap: "aaa" searched for "aa" gives [0].
            for (int index = 0; ; index += value.Length)
            {
                index = str.IndexOf(value, index);
                if (index == -1)
                    return indexes;
                indexes.Add(index);
            }
        }

        // For creating dictionaries with indexes and corresponding values
        public static Dictionary<int, string> AllIndexesWithValue(this string str, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException("the string to find may not be empty", "value");
            }

            Dictionary<int, string> indexValues = new Dictionary<int, string>();

            // Moves one character at a time, so overlapping matches count: "aaa" searched for "aa"
            // gives keys 0 and 1. Keys only increase, so Add never gets a duplicate key.
            for (int index = 0; ; index++)
            {
                index = str.IndexOf(value, index);
                if (index == -1)
                    return indexValues;
                indexValues.Add(index, value);                
            }
        }

        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            // A null source adds nothing.
            if (source == null)
            {
                return;
            }

            foreach (var element in source)
            {
                // Contains checks the target as it grows, so a value repeated in source is added
                // only once.
                if (!target.Contains(element))
                {
                    target.Add(element);
                }
            }
        }
    }
}
