using System.Collections.Generic;

public class AGSSyncableString : AGSSyncableStringElement
{

    public AGSSyncableString(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {
        
    }

    public AGSSyncableString(UnityEngine.AndroidJavaObject javaObject)
        : base(javaObject)
    {
        
    }

    /// <summary>
    /// Sets the String at the location identified by this AGSSyncableString using the value provided.
    /// </summary>
    public void Set(string val)
    {
        javaObject.Call("set", val);
    }

    /// <summary>
    /// The metadata dictionary is converted to a Java HashMap before the call.
    /// </summary>
    public void Set(string val, Dictionary<string, string> metadata)
    {
        javaObject.Call("set", val, DictionaryToAndroidHashMap(metadata));
    }

    /**
     * Returns true if the value of this AGSSyncableString has been set.
     */
    public bool IsSet()
    {
        return javaObject.Call<bool>("isSet");
    }
}
