/*
 * Wraps a Java syncable-number object so Unity code can write a number into it, with or without
 * metadata, and ask whether a value has been set. The number can be given as a long, double, int
 * or string. Each call forwards to the Java method of the same name through the inherited
 * javaObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AGSSyncableNumber : AGSSyncableNumberElement
{
    public AGSSyncableNumber(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {

    }

    public AGSSyncableNumber(AndroidJavaObject javaObject)
        : base(javaObject)
    {

    }

    public void Set(long val)
    {
        javaObject.Call("set", val);
    }

    public void Set(double val)
    {
        javaObject.Call("set", val);
    }

    public void Set(int val)
    {
        javaObject.Call("set", val);
    }

    public void Set(string val)
    {
        // The string overload still calls the Java "set" method; the Java overload is picked from
        // the argument types.
        javaObject.Call("set", val);
    }

    public void Set(long val, Dictionary<string, string> metadata)
    {
        // Metadata is passed through the inherited DictionaryToAndroidHashMap helper before the
        // call.
        javaObject.Call("set", val, DictionaryToAndroidHashMap(metadata));
    }

    public void Set(double val, Dictionary<string, string> metadata)
    {
        javaObject.Call("set", val, DictionaryToAndroidHashMap(metadata));
    }

    public void Set(int val, Dictionary<string, string> metadata)
    {
        javaObject.Call("set", val, DictionaryToAndroidHashMap(metadata));
    }

    public void Set(string val, Dictionary<string, string> metadata)
    {
        javaObject.Call("set", val, DictionaryToAndroidHashMap(metadata));
    }

    public bool IsSet()
    {
        return javaObject.Call<bool>("isSet");
    }
}
