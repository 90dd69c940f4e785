/*
 * Pairs a key string with a touch count, which defaults to 1 when no count is given.
 */
using UnityEngine;

public class MaskObject
{
    public MaskObject()
    {
        
    }

    public MaskObject(string _key, int _touch = 1)
    {
        key = _key;
        touch = _touch;
    }
    
    public string key;

    public int touch;
}
