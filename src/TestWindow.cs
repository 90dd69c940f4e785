/*
 * Fills two dropdowns, one with every Achievements enum name and one with seven booster type
 * names, and opens popups from them. show passes the chosen achievement name to the
 * AchievmentsSmall popup, and showBooster opens BoosterUnlocked with data from
 * BaseBooster.getBoosterUnlocked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Adic;

/// <summary>
/// Test window which is used to test new features in game.
/// </summary>
public class TestWindow : BaseWindow
{
    [Inject]
    PopUpManager popUpManager;

    public TMP_Dropdown dropDown;
    public TMP_Dropdown dropDownBoosters;
    
    public TestWindow()
    {
    }
	
    public override void Awake()
    {
        this.Inject();
        base.Awake();
    }

    public override void init(params object[] prms)
    {
        base.init(prms);
        // Options are appended without clearing, so calling init again adds duplicates.
        foreach (string achievment in Enum.GetNames(typeof(Achievements)))
        {
            dropDown.options.Add(new TMP_Dropdown.OptionData(achievment));
        }
        // Index 1 selects the second option, not the first.
        dropDown.value = 1;
      
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterBlueOsiris"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterGrayGor"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterGreenHathor"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterOrangeIsida"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterPurpleAnubis"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterRedTot"));
        dropDownBoosters.options.Add(new TMP_Dropdown.OptionData("BoosterYellowRa"));
        dropDownBoosters.value = 1;
    }

    public void show()
    {
        popUpManager.ShowOnly("AchievmentsSmall", false, null, dropDown.captionText.text);
    }

    public void showBooster()
    {
        // The argument 7 is fixed here; showBooster does not read dropDownBoosters.
        BoosterUnlockedData data = BaseBooster.getBoosterUnlocked(7);
        popUpManager.ShowOnly("BoosterUnlocked", false, null, data);
    }
}
