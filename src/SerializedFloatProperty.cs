/*
 * Serializable concrete Property<float> that adds only an empty constructor.
 */
using System;

[Serializable]
public class SerializedFloatProperty : Property<float>
{
    public SerializedFloatProperty()
    {
        
    }
}
