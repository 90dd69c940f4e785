/*
 * Two-step swap booster. The first BoosterUsed call stores MainGem as the first pick and locks a
 * hint over the cells around it. A second call with another MainGem starts the attack: it
 * announces the use, plays the animation and sound, and masks all gems but the two picks. It swaps
 * the two gems with Ra motions 2.0 seconds later and reports completion at 2.6 seconds.
 * secondStage stops UnselectedBooster from clearing the state while the attack runs.
 */
using System.Collections.Generic;
using DG.Tweening;

public class BoosterYellowRa : BaseBooster
{
    /// <summary>
    /// First gem picked; null means the booster is waiting for its first pick.
    /// </summary>
    public BaseGemObject selectedGem;

    /// <summary>
    /// While true, SelectBoosterHint does nothing, so the hint around the first pick stays as
    /// drawn.
    /// </summary>
    private bool selectBoosterHint;

    public bool secondStage;

    private float DELAY_TIME_ATTACK = 2.0f;
    private float DELAY_COMPLETE = 2.6f;

    public BoosterYellowRa() : base()
    {
        BoosterType = BOOSTER_YELLOW_RA;
        color = "Yellow";
    }

    public override void BoosterUsed()
    {
        // Picking the first gem again is ignored.
        if (this.selectedGem == MainGem)
        {
            return;
        }
        else
        {
            if (this.selectedGem == null)
            {
                secondStage = false;
                this.selectedGem = MainGem;
                // Clearing SelectedGem first forces SelectBoosterHint to redraw around the first
                // pick, even if it already was the hint centre.
                SelectedGem = null;
                SelectBoosterHint(selectedGem);
                selectBoosterHint = true;
            }
            else
            {
                secondStage = true;
                Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED);

                RemoveReference();
                model.Attack();
                soundAttack();
                showMask();

                DOVirtual.DelayedCall(DELAY_TIME_ATTACK, () =>
                {
                    // secondStage is still true here, so the base unselect runs but selectedGem
                    // survives until the swap below has read it.
                    UnselectedBooster();
                    _board._animationManager.RaMotion(selectedGem, MainGem.GetPosition(), true);
                    _board._animationManager.RaMotion(MainGem, selectedGem.GetPosition(), false);
                    

                    _board.swapPosition(selectedGem, MainGem);
                    selectedGem = null;
                });

                DOVirtual.DelayedCall(DELAY_COMPLETE, () =>
                {
                    selectBoosterHint = false;
                    BoosterUsedComplete();
                    secondStage = false;
                });
            }
        }
    }

    public override void UnselectedBooster()
    {
        base.UnselectedBooster();
        // Outside the attack, unselecting also clears the board's BoosterUsed flag, the hint lock
        // and the first pick.
        if (!secondStage)
        {
            _board.BoosterUsed = false;
            selectBoosterHint = false;
            selectedGem = null;
        }
    }

    public override void RemoveReference()
    {
        // Nothing is removed until a first gem has been picked.
        if (this.selectedGem != null)
        {
            base.RemoveReference();
        }
    }

    private int getLevelCount()
    {
        if (level == 1)
        {
            return 1;
        }
        else if (level == 2)
        {
            return 2;
        }
        else if (level == 3)
        {
            return 3;
        }
        // Any other level falls back to 1.
        return 1;
    }

    public void showMask()
    {
        GridElement[,] gridArray = Singleton<GameManager>.Instance.board.gemArray;
        foreach (GridElement gridElement in gridArray)
        {
            if (gridElement != null && gridElement.baseObject != null)
            {
                gridElement.baseObject.VisibleMaskLightRaycastTarget();
            }
        }
        // During the attack SelectedGem is still the locked hint centre, which is the first pick.
        SelectedGem.DestroyMask();
        MainGem.DestroyMask();
    }

    public override void SelectBoosterHint(BaseGemObject gem)
    {
        if (selectBoosterHint)
        {
            return;
        }
        var count = getLevelCount();
        if (count > 0)
        {
            if (SelectedGem == null || SelectedGem != gem)
            {
                GridElement[,] gridArray = Singleton<GameManager>.Instance.board.gemArray;
                foreach (GridElement gridElement in gridArray)
                {
                    if (gridElement != null && gridElement.baseObject != null)
                    {
                        // Before a first pick the plain mask light is used; after it, the
                        // raycast-target variant is used.
                        if (selectedGem == null)
                        {
                            gridElement.baseObject.VisibleMaskLight();
                        }
                        else
                        {
                            gridElement.baseObject.VisibleMaskLightRaycastTarget();
                        }
                    }
                }
                SelectedGem = null;
            }

            if (SelectedGem == null)
            {
                SelectedGem = gem;

                List<GridElement> around = new List<GridElement>();

                // Elements for distances 1 through count are collected, so level 2 gathers those
                // at distances 1 and 2 around the gem.
                for (int i = 1; i <= count; i++)
                {
                    around.AddRange(_board.getGridElementAround(SelectedGem.row, SelectedGem.col, i));
                }

                foreach (var gridElement in around)
                {
                    if (gridElement && gridElement.baseObject != null)
                    {
                        gridElement.baseObject.DestroyMask();
                    }
                }
            }
        }

    }
}
