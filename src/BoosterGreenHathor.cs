/*
 * Horizontal line booster. On use it announces the use on the board's event dispatcher and plays
 * the attack animation and sound. 2.3 seconds later it clears the selection and hands each
 * destroyable gem in a row segment centred on MainGem to the Hathor animation. Completion is
 * reported 3.3 seconds after use. The segment length follows the booster level, and
 * SelectBoosterHint masks the same segment as a preview.
 */
using DG.Tweening;
using UnityEngine;

public class BoosterGreenHathor : BaseBooster
{
    private float DELAY_TIME_ATTACK = 2.3f;
    private float DELAY_COMPLETE = 3.3f;
    public float durationAnimation = 1;

    public BoosterGreenHathor() : base()
    {
        this.BoosterType = BOOSTER_GREEN_HATHOR;
        color = "Green";
    }

    public override void BoosterUsed()
    {
        Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED);

        RemoveReference();
        model.Attack();
        soundAttack();

        DOVirtual.DelayedCall(DELAY_TIME_ATTACK, () => {
            UnselectedBooster();
            destroyLine();
        });

        DOVirtual.DelayedCall(DELAY_COMPLETE, () => {
            BoosterUsedComplete();
        });
    }

    private void destroyLine()
    {
        int count = getLevelCount();
        if (count > 0)
        {
            // Level 2 gives count 7, so halfWidth is 3 and the loop walks from col+3 down to col-3
            // in MainGem's row; null cells are skipped, as are gems that cannot be destroyed by
            // boosters.
            int halfWidth = (count - 1) / 2;

            for (int i = MainGem.col + halfWidth; i >= (MainGem.col - halfWidth); i--)
            {
                var gridElement = _board.getObjectGridElement(MainGem.row, i);
                if (gridElement && gridElement.baseObject.canDestroyByBooster)
                {
                    _board._animationManager.HathorAnim(gridElement);
                }
            }
        }
    }

    private int getLevelCount()
    {
        // Levels outside 1 to 3 return 0, which makes both destroyLine and the hint do nothing.
        if (level == 1)
        {
            return 5;
        }
        else if (level == 2)
        {
            return 7;
        }
        else if (level == 3)
        {
            return 9;
        }
        return 0;
    }

    public override void SelectBoosterHint(BaseGemObject gem)
    {
        var count = getLevelCount();
        if (count > 0)
        {
            int halfWidth = (count - 1) / 2;
            // Picking a different gem first restores the mask light on every gem and clears
            // SelectedGem, so the segment is redrawn around the new gem; picking the same gem
            // again leaves everything as is.
            if (SelectedGem != null && SelectedGem != gem)
            {
                GridElement[,] gridArray = Singleton<GameManager>.Instance.board.gemArray;
                foreach (GridElement gridElement in gridArray)
                {
                    if (gridElement != null && gridElement.baseObject != null)
                    {
                        gridElement.baseObject.VisibleMaskLight();
                    }
                }
                SelectedGem = null;
            }

            if (SelectedGem == null)
            {
                for (int i = gem.col + halfWidth; i >= (gem.col - halfWidth); i--)
                {
                    var gridElement = _board.getObjectGridElement(gem.row, i);
                    if (gridElement && gridElement.baseObject != null)
                    {
                        gridElement.baseObject.DestroyMask();
                    }
                }
                SelectedGem = gem;
            }
        }

    }
}
