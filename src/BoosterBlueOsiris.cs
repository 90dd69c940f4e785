/*
 * Blue Osiris recolours a number of gems on the board to one colour, preferring a colour that an
 * unfinished gem mission still needs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BoosterBlueOsiris : BaseBooster
{

    public BoosterBlueOsiris()
    {
        this.BoosterType = BOOSTER_BLUE_OSIRIS;
        this.color = "Blue";
        this.auto = true;
    }

    private string colorsSelect;
    private int countGem;
    private float DELAY_TIME_ATTACK = 3.5f;
    private float DELAY_COMPLETE = 5f;

    /// <summary>
    /// Attack starts the model's animation. After 3.5 seconds the colour is chosen and the gems are
    /// recoloured; at 5 seconds completion is scheduled, and it fires 0.3 seconds after that. Both
    /// delays ignore Time.timeScale.
    /// </summary>
    public override void BoosterUsed()
    {
        base.BoosterUsed();
        this.model.Attack();

        DOVirtual.DelayedCall(DELAY_TIME_ATTACK, delegate ()
        {
            colorsSelect = this.createColorsSelect();
            this.transmutation();
            this.soundAttack();

        }, true);

        DOVirtual.DelayedCall(DELAY_COMPLETE, delegate ()
        {
            this.BoosterUsedComplete();

        }, true);
    }

    private void transmutation()
    {
        var _objectEffect = this.selectedGemList();
        foreach (var gem in _objectEffect)
        {
            gem.CreateAnimationChangeColor(colorsSelect);
        }
    }

    private List<BaseGemObject> selectedGemList()
    {
        // Levels 1, 2 and 3 recolour 6, 8 and 10 gems; other levels keep 6.
        int count = 6;


        if (level == 1)
        {
            count = 6;
        }
        else
            if (level == 2)
        {
            count = 8;
        }
        else
            if (level == 3)
        {
            count = 10;
        }

       
        return _board.SelectCountGem(count);       
    }

    private string createColorsSelect()
    {
        List<string> colors = new List<string>();
        List<MissionLevel> missions = this._board.CurrentLevel._Mission;
        // A colour is added once per unfinished gem mission, so two missions of the same colour
        // double its chance. With none left, the level's colour weights decide.
        foreach (MissionLevel m in missions)
        {
            if(!m.isComplete() && m.Type == "Gem")
            {
                colors.Add(m.Color);
            }
        }
        if (colors.Count > 0)
        {
            return ObjectUtil.RandomSelect<string>(colors);
        }
        else
        {
            return ColorManager.selectColor(this._board.CurrentLevel.ColorsWeight);
        }
    }
}
