using UnityEngine;
using System.Collections.Generic;


/**
 * A set of Strings which can be synchronized.
 *
 * Values are added to, or checked if they are present in, the AGSSyncableStringSet.
 * Added values may also have metadata.
 */
public class AGSSyncableStringSet : AGSSyncable
{

    public AGSSyncableStringSet(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {
        
    }

    public AGSSyncableStringSet(UnityEngine.AndroidJavaObject javaObject)
            : base(javaObject)
    {
        
    }

    /// <summary>
    /// Adds a new element to this AGSSyncableStringSet.
    /// </summary>
    /// <param name="val">the element to be added to the AGSSyncableStringSet</param>
    public void Add(string val)
    {
        javaObject.Call("add", val);
    }

    public void Add(string val, Dictionary<string, string> metadata)
    {
        javaObject.Call("add", val, DictionaryToAndroidHashMap(metadata));
    }

    public AGSSyncableStringElement Get(string val)
    {
        // The lookup goes through the shared base getter, keyed by SyncableMethod.getStringSet and
        // the value.
        return GetAGSSyncable<AGSSyncableStringElement>(SyncableMethod.getStringSet, val);
    }

    /// <summary>
    /// Returns true if this AGSSyncableStringSet contains the specified element.
    /// </summary>
    /// <param name="val">the value to check for</param>
    public bool Contains(string val)
    {
        return javaObject.Call<bool>("contains", val);
    }

    /// <summary>
    /// Returns true if the value of this AGSSyncableStringSet has been set.
    /// </summary>
    public bool IsSet()
    {
        return javaObject.Call<bool>("isSet");
    }

    /// <summary>
    /// Gets the AGSSyncableStringElements from this AGSSyncableStringSet.
    /// </summary>
    /// <returns>the AGSSyncableString in the set</returns>
    public System.Collections.Generic.HashSet<AGSSyncableStringElement> GetValues()
    {
        // The result set is created before anything is read, so every exit returns a set. It is
        // empty when the Java side gives no set or no iterator.
        AndroidJNI.PushLocalFrame(10);
        System.Collections.Generic.HashSet<AGSSyncableStringElement> ret = new System.Collections.Generic.HashSet<AGSSyncableStringElement>();

        AndroidJavaObject values = javaObject.Call<AndroidJavaObject>("getValues");
        if (values == null)
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
            return ret;
        }

        AndroidJavaObject iter = values.Call<AndroidJavaObject>("iterator");
        if (iter == null)
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
            return ret;
        }

        // The Java set is walked with its own iterator, one JNI call per hasNext and next.
        while (iter.Call<bool>("hasNext"))
        {
            AndroidJavaObject next = iter.Call<AndroidJavaObject>("next");
            // Null entries are skipped.
            if (next != null)
            {
                ret.Add(new AGSSyncableStringElement(next));
            }
        }
        // Matches the push at the top. The early returns above pop as well.
        AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        return ret;
    }
}
