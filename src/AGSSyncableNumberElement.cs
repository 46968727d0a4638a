/*
 * Reads a syncable number back from its Java object as a long, double, int or string, each through
 * a direct call to the matching Java getter.
 */
using UnityEngine;

public class AGSSyncableNumberElement : AGSSyncableElement
{
    public AGSSyncableNumberElement(AmazonJavaWrapper javaObject)
        : base(javaObject)
    {
        
    }

    public AGSSyncableNumberElement(AndroidJavaObject javaObject)
        : base(javaObject)
    {
        
    }

    public long AsLong()
    {
        return javaObject.Call<long>("asLong");
    }

    public double AsDouble()
    {
        return javaObject.Call<double>("asDouble");
    }

    public int AsInt()
    {
        return javaObject.Call<int>("asInt");
    }

    public string AsString()
    {
        return javaObject.Call<string>("asString");
    }
}
