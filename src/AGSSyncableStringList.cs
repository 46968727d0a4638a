/*
 * Wraps a Java syncable list of strings and turns its elements into AGSSyncableString wrappers;
 * other list behaviour comes from AGSSyncableList.
 */
using UnityEngine;

/**
 * Represents a list of Syncable strings.
 */
public class AGSSyncableStringList : AGSSyncableList
{

    public AGSSyncableStringList(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {
        
    }

    public AGSSyncableStringList(AndroidJavaObject javaObject)
        : base(javaObject)
    {

    }

    /// <summary>
    /// Gets the AGSSyncableStrings from this AGSSyncableStringList.
    /// </summary>
    /// <returns>the collections</returns>
    public AGSSyncableString[] GetValues()
    {
        // The local JNI frame opened here is popped on both return paths, releasing references
        // made by the getValues call.
        AndroidJNI.PushLocalFrame(10);
        AndroidJavaObject[] values = javaObject.Call<AndroidJavaObject[]>("getValues");
        if (values == null || values.Length == 0)
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
            // Returns null when the Java side gives no array or an empty one.
            return null;
        }

        AGSSyncableString[] ret = new AGSSyncableString[values.Length];
        for (int i = 0; i < values.Length; ++i)
        {
            ret[i] = new AGSSyncableString(values[i]);
        }

        AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        return ret;
    }
}
