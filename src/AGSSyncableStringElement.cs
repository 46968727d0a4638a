using UnityEngine;

/**
 * Represents an individual Syncable String. It also is used to represent entries in lists or sets.
 */
public class AGSSyncableStringElement : AGSSyncableElement
{

    public AGSSyncableStringElement(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {
        
    }

    public AGSSyncableStringElement(AndroidJavaObject javaObject)
        : base(javaObject)
    {
        
    }

    /**
     * Returns the String at the location identified by this AGSSyncableStringElement.
     */
    public string GetValue()
    {
        // Reads through the Java object on every call. Nothing is kept on the C# side.
        return javaObject.Call<string>("getValue");
    }
}
