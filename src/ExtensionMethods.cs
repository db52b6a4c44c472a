/*
 * Adds helpers on GameObject, string and arrays: a name search through a hierarchy, title casing,
 * and reordering an array so that one chosen value comes first.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public static class ExtensionMethods
{
    public static GameObject FindObject(this GameObject parent, string name)
    {
        // Passing true includes inactive children, and the result includes parent itself; the
        // first Transform in that order with a matching name is returned, or null when none
        // matches.
        Transform[] trs = parent.GetComponentsInChildren(typeof(Transform), true) as Transform[];
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static string ToTitleCase(this string s)
    {

        // Lowering first matters because TextInfo.ToTitleCase leaves all-uppercase words
        // unchanged; "HELLO WORLD" becomes "Hello World" only after ToLower.
        return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s.ToLower());

    }
    
    public static int[] ShuffleStory<T>(this T[] arr, int storyNumber)
    
    {

        // Cast<int> requires the elements to be ints, otherwise enumeration throws
        // InvalidCastException. Remove takes only the first match, and the value is inserted at
        // the front either way: {1,2,3,4} with 3 gives {3,1,2,4}, and with 9 gives {9,1,2,3,4}.
        var lst = arr.Cast<int>().ToList();
        lst.Remove(storyNumber);
        lst.Insert(0, storyNumber);

        return lst.ToArray();

    }
}
