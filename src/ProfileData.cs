/*
 * Pairs a profile name with an md5 string, which the constructor leaves null.
 */
using UnityEngine;

public class ProfileData
{
    public string profile;
    public string md5;

    public ProfileData(string _name)
    {
        profile = _name;
    }
}
