/*
 * Area booster that throws fire balls. After the use event, attack animation and sound it waits
 * 0.52 seconds, picks the target cells for its level around MainGem and launches one fire ball per
 * cell. Each ball flies from the model point to its cell, then bursts in the gem's colour and
 * destroys the cell. SelectBoosterHint previews the same cells and keeps them in
 * currentSelectedGems, so only that area is restored when the pick moves.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BoosterPurpleAnubis : BaseBooster
{
    /// <summary>
    /// Cells chosen for the current attack, rebuilt in createFireBalls.
    /// </summary>
    public List<GridElement> destroyGems;

    /// <summary>
    /// Cells currently masked by the hint, used to undo exactly that area when another gem is
    /// picked.
    /// </summary>
    public List<GridElement> currentSelectedGems;

    public BoosterPurpleAnubis() : base()
    {
        BoosterType = BOOSTER_PURPLE_ANUBIS;
        color = "Purple";
    }

    public override void BoosterUsed()
    {
        Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED);

        RemoveReference();
        model.Attack();
        soundAttack();

        // The false argument makes the delay follow Unity's time scale.
        DOVirtual.DelayedCall(0.52f, createFireBalls, false);
    }

    private void createFireBalls()
    {
        UnselectedBooster();
        destroyGems = destroyGem(MainGem);

        for (int i = 0; i < destroyGems.Count; i++)
        {
            // Ball i waits i times 0.1 seconds, so with three cells the balls start at 0, 0.1 and
            // 0.2 seconds.
            createFireBall(destroyGems[i], i * 0.1f);
        }

        // These 3.5 seconds count from this call, so completion comes about 4.02 seconds after
        // BoosterUsed.
        DOVirtual.DelayedCall(3.5f, () =>
        {
            BoosterUsedComplete();
        });
    }

    private void createFireBall(GridElement gridElement, float delay)
    {
        GameObject fireBall = _board.factory.CreateObject("FireBall");

        // The colour is read at launch, before the cell is destroyed, so the burst matches the gem
        // that was hit.
        var color = getColor(gridElement.baseObject.color);

        fireBall.transform.localPosition = _board.EffectContainer.transform
        .InverseTransformPoint(model.point.position);

        // The start value comes from the getter, so the flight begins at the model point's
        // position when the delay ends; OnStart snaps the ball there and adds it to the effect
        // layer only then.
        DOTween.To(() =>
        {
            return _board.EffectContainer.transform.InverseTransformPoint(model.point.position);
        }, (x) =>
        {
            fireBall.transform.localPosition = x;
        }, gridElement.transform.localPosition, 1).SetDelay(delay).OnStart(() =>
        {
            fireBall.transform.localPosition = _board.EffectContainer.transform
            .InverseTransformPoint(model.point.position);

            _board.addEffect(fireBall);
        }).OnComplete(() =>
        {
            onComplete(fireBall, gridElement, color);
        });
    }

    public void onComplete(GameObject fireBall, GridElement grid, Color color)
    {
        // The ball is removed first; then a burst tinted to the gem colour is placed on the cell,
        // the cell is destroyed with Destructor(0), and the burst is added to the effect layer.
        Object.Destroy(fireBall);
        GameObject burst = _board.factory.CreateObject("FireBallDestroyed");
        burst.GetComponent<ParticleChangeColor>().changeColor(color);
        burst.transform.localPosition = grid.transform.localPosition;
        grid.Destructor(0);
        _board.addEffect(burst);
    }

    public Color getColor(string color)
    {
        if (color != null)
        {
            switch (color)
            {
                case "Orange":
                    return new Color(1f, 148f / 255f, 11f / 255f);
                case "Red":
                    return new Color(1f, 11f / 255f, 28f / 255f);
                case "Blue":
                    return new Color(49f / 255f, 73f / 255f, 247f / 255f);
                case "Purple":
                    return new Color(125f / 255f, 0f / 255f, 142f / 255f);
                case "Green":
                    return new Color(0f, 122f / 255f, 52f / 255f);
                case "Gray":
                    return new Color(105f / 255f, 242f / 255f, 247f / 255f);
                case "Yellow":
                    return new Color(255f / 255f, 190f / 255f, 0f / 255f);
            }
        }
        // Names that are null or not listed fall back to the same values as Purple.
        return new Color(125f / 255f, 0f / 255f, 142f / 255f);
    }

    private List<GridElement> destroyGem(BaseGemObject main)
    {
        if (level == 1)
        {
            return destroyGemLevelOne(main);
        }
        else if (level == 2)
        {
            return destroyGemLevelTwo(main);
        }
        else if (level == 3)
        {
            return destroyGemLevelThree(main);
        }
        return null;
    }

    public List<GridElement> destroyGemLevelOne(BaseGemObject gameObject)
    {
        var gems = new List<GridElement>();
        // Level 1 targets only MainGem's own cell.
        gems.Add(_board.getObjectGridElement(gameObject.row, gameObject.col));
        return gems;
    }

    public List<GridElement> destroyGemLevelTwo(BaseGemObject gameObject)
    {
        var gems = new List<GridElement>();

        var gridElement = _board.getObjectGridElement(gameObject.row, gameObject.col);

        if (gridElement)
        {
            gems.Add(gridElement);

            var rightElement = _board.getObjectGridElement(gameObject.row, gameObject.col + 1);

            // The second cell is the right neighbour. The left one is used only when the right
            // lookup yields nothing, and nothing is added if the gem's own cell is missing.
            if (rightElement)
            {
                gems.Add(rightElement);
            }
            else
            {
                var leftElement = _board.getObjectGridElement(gameObject.row, gameObject.col - 1);

                if (leftElement)
                {
                    gems.Add(leftElement);
                }
            }
        }
        return gems;
    }

    public List<GridElement> destroyGemLevelThree(BaseGemObject gameObject)
    {
        var gems = new List<GridElement>();

        var gridElement = _board.getObjectGridElement(gameObject.row, gameObject.col);

        // Level 3 targets up to a 2x2 block: the cell, its col+1, row+1 and diagonal neighbours,
        // skipping any that are missing.
        if (gridElement)
        {
            gems.Add(gridElement);

            var rightElement = _board.getObjectGridElement(gameObject.row, gameObject.col + 1);

            if (rightElement)
            {
                gems.Add(rightElement);
            }

            var upperElement = _board.getObjectGridElement(gameObject.row + 1, gameObject.col);

            if (upperElement)
            {
                gems.Add(upperElement);
            }

            var diagonalElement = _board.getObjectGridElement(gameObject.row + 1, gameObject.col + 1);

            if (diagonalElement)
            {
                gems.Add(diagonalElement);
            }
        }
        return gems;
    }

    public override void SelectBoosterHint(BaseGemObject gem)
    {
        // Gems that refuse this booster type leave the hint unchanged.
        if (!gem.CanSelectByBooster(BoosterType))
        {
            return;
        }

        // On the first pick every gem gets its mask light back, then DestroyMask is called on each
        // target cell's gem.
        if (SelectedGem == null)
        {
            GridElement[,] gridArray = Singleton<GameManager>.Instance.board.gemArray;
            foreach (GridElement gridElement in gridArray)
            {
                if (gridElement != null && gridElement.baseObject != null)
                {
                    gridElement.baseObject.VisibleMaskLight();
                }
            }
            SelectedGem = gem;
            currentSelectedGems = destroyGem(SelectedGem);
            foreach (var curGridEl in currentSelectedGems)
            {
                curGridEl.baseObject.DestroyMask();
            }
        }
        else if (SelectedGem != null && SelectedGem != gem)
        {
            // When the pick moves, only the cells stored from the previous pick are restored; then
            // the new target set is stored and masked.
            foreach (var curGridEl in currentSelectedGems)
            {
                if (curGridEl != null && curGridEl.baseObject != null)
                {
                    curGridEl.baseObject.VisibleMaskLight();
                }
            }

            currentSelectedGems = destroyGem(gem);

            foreach (var curGridEl in currentSelectedGems)
            {
                if (curGridEl != null && curGridEl.baseObject != null)
                {
                    curGridEl.baseObject.DestroyMask();
                }
            }
            SelectedGem = gem;
        }
        else
        {
            // Re-picking the same gem keeps the current masks.
            SelectedGem = gem;
        }
    }
}
