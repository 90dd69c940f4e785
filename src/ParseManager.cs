/*
 * Lazily created singleton whose Init moves the GameManager into the Loading state, which runs
 * GameManager.init to set up localization and load the profile list.
 */
using Assets.Resources.Scripts.GameManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParseManager
{
    private static ParseManager instance;

    public static ParseManager Instance
    {
        get
        {
            // The first access creates the instance and later accesses return the same one;
            // creation has no locking.
            if (instance == null)
            {
                instance = new ParseManager();

            }
            return instance;
        }
    }

    public void Init()
    {
        GameManager.Instance.GoToState(LoadState.Loading);
    }

    IEnumerator SaveParseData()
    {
        yield return null;
    }

    public void LoadParseData()
    {
    }

    public void LoadParseDataFriends()
    {
    }

    public void SaveUserDataObject()
    {
    }
}
