/*
 * Wraps a Java syncable list of numbers. The Add overloads forward long, double or int values,
 * optionally with metadata converted by the inherited helper, to the Java "add" method. GetValues
 * copies the Java array of elements into C# wrappers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AGSSyncableNumberList : AGSSyncableList
{
    public AGSSyncableNumberList(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {

    }

    public AGSSyncableNumberList(AndroidJavaObject javaObject)
        : base(javaObject)
    {
        
    }

    public void Add(long val)
    {
        javaObject.Call("add", val);
    }

    public void Add(double val)
    {
        javaObject.Call("add", val);
    }

    public void Add(int val)
    {
        javaObject.Call("add", val);
    }

    public void Add(long val, Dictionary<string, string> metadata)
    {
        javaObject.Call("add", val, DictionaryToAndroidHashMap(metadata));
    }

    public void Add(double val, Dictionary<string, string> metadata)
    {
        javaObject.Call("add", val, DictionaryToAndroidHashMap(metadata));
    }

    public void Add(int val, Dictionary<string, string> metadata)
    {
        javaObject.Call("add", val, DictionaryToAndroidHashMap(metadata));
    }

    /// <summary>
    /// Gets the AGSSyncableNumberElements from this AGSSyncableNumberList.
    /// </summary>
    /// <returns>the collections</returns>
    public AGSSyncableNumberElement[] GetValues()
    {
        // Opens a JNI local-reference frame for up to 10 references, so references made while
        // fetching the array are released by the matching PopLocalFrame; both return paths below
        // pop it.
        AndroidJNI.PushLocalFrame(10);
        AndroidJavaObject[] values = javaObject.Call<AndroidJavaObject[]>("getValues");
        if (values == null || values.Length == 0)
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
            // A missing or empty Java array yields null, not an empty C# array, so callers must
            // check for null.
            return null;
        }

        AGSSyncableNumberElement[] ret = new AGSSyncableNumberElement[values.Length];
        for (int i = 0; i < values.Length; ++i)
        {
            // Each element is wrapped as the AGSSyncableNumber subclass, which still fits the
            // element-typed array.
            ret[i] = new AGSSyncableNumber(values[i]);
        }
        
        AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        return ret;
    }
}
