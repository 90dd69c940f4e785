/*
 * Automatic booster that applies the Tot animation to a level-dependent number of board gems. Its
 * sound and the animations start 2.2 seconds after use, and completion is reported 4.2 seconds
 * after use.
 */
using System.Collections.Generic;
using DG.Tweening;

public class BoosterRedTot : BaseBooster
{
    private int countGem;
    private float DELAY_TIME_ATTACK = 2.2f;
    private float DELAY_COMPLETE = 4.2f;

    public BoosterRedTot() : base()
    {
        this.BoosterType = BOOSTER_RED_TOT;
        color = "Red";
        auto = true;
    }

    public override void BoosterUsed()
    {
        base.BoosterUsed();

        model.Attack();
        DOVirtual.DelayedCall(DELAY_TIME_ATTACK, () =>
        {
            soundAttack();

            transmutation();
        });

        DOVirtual.DelayedCall(DELAY_COMPLETE, () =>
        {
            BoosterUsedComplete();
        });
    }

    private void transmutation()
    {
        var gems = selectedGemList();

        foreach (var item in gems)
        {
            _board._animationManager.TotAnim(item);
        }
    }

    private List<BaseGemObject> selectedGemList()
    {
        // Count is 1, 2 or 3 for levels 1 to 3 and stays 1 for any other level; the board picks
        // that many gems through SelectCountGemNotLiana.
        int count = 1;
        if (this.level == 1)
        {
            count = 1;
        }
        else if (this.level == 2)
        {
            count = 2;
        }
        else if (this.level == 3)
        {
            count = 3;
        }
        return _board.SelectCountGemNotLiana(count);
    }
}
