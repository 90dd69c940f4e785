/*
 * Vertical line booster. After the use event, attack animation and sound, it waits 2.2 seconds,
 * clears the selection and fires one feather at each destroyable gem in a column segment centred
 * on MainGem. Each feather flies from a random model point and destroys its cell when it arrives.
 * Completion is reported 4.2 seconds after use, and SelectBoosterHint masks the same column
 * segment as a preview.
 */
using DG.Tweening;
using UnityEngine;

public class BoosterOrangeIsida : BaseBooster
{
    private float DELAY_TIME_ATTACK = 2.2f;
    private float DELAY_COMPLETE = 4.2f;
    public float durationAnimation = 1;

    public BoosterOrangeIsida() : base()
    {
        this.BoosterType = BOOSTER_ORANGE_ISIDA;
        color = "Orange";
    }

    public override void BoosterUsed()
    {
        Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED);

        RemoveReference();
        model.Attack();
        soundAttack();

        DOVirtual.DelayedCall(DELAY_TIME_ATTACK, () =>
        {
            UnselectedBooster();
            destroyLine();
        });

        DOVirtual.DelayedCall(DELAY_COMPLETE, () =>
        {
            BoosterUsedComplete();
        });
    }

    private void createFeather(GridElement gridElement)
    {
        FeathersIsida feather = _board.factory.CreateObject("feathersright").GetComponent<FeathersIsida>();

        Transform point = model.getRandonPoint();

        // The spawn point is a world position, so it is converted into the effect container's
        // local space before being used as localPosition.
        feather.transform.localPosition = _board.EffectContainer.transform.InverseTransformPoint(point.position);

        var particle = feather.particle;
        // Setting the feather's up axis to this vector points it from the target back toward its
        // spawn point.
        var direction = (feather.transform.localPosition - gridElement.transform.localPosition);
        feather.transform.up = direction;
        _board.addEffect(feather.gameObject);
        var mainModule = particle.main;

        // Flight time uses the distance to MainGem rather than to this cell, at 600 units per
        // second: a distance of 300 gives 0.5 seconds and a particle lifetime of 0.425 seconds.
        var distance = Vector3.Distance(feather.transform.localPosition, MainGem.transform.localPosition);

        var duration = distance / 600f;

        mainModule.startLifetime = new ParticleSystem.MinMaxCurve(duration * 0.85f);

        // The getter reads the model point's current position, so the flight starts from wherever
        // the point is when the tween begins.
        DOTween.To(() =>
        {
            return _board.EffectContainer.transform.InverseTransformPoint(point.position);
        }, (x) =>
        {
            feather.transform.localPosition = x;
        }, gridElement.transform.localPosition, duration).SetEase(Ease.Linear).OnStart(() =>
        {
            feather.transform.localPosition = _board.EffectContainer.transform.InverseTransformPoint(point.position);
            _board.addEffect(feather.gameObject);
        }).OnComplete(() =>
        {
            // The feather is removed first and the cell's Destructor(0) runs only on arrival, so
            // each cell is destroyed when its own feather lands.
            Object.Destroy(feather.gameObject);
            gridElement.Destructor(0);
        });
    }

    private void destroyLine()
    {
        int count = getLevelCount();
        if (count > 0)
        {
            // Level 3 gives count 9 and halfHeight 4, so rows row+4 down to row-4 in MainGem's
            // column are visited; null cells are skipped.
            int halfHeight = (count - 1) / 2;

            for (int i = MainGem.row + halfHeight; i >= (MainGem.row - halfHeight); i--)
            {
                GridElement gridElement = _board.getObjectGridElement(i, MainGem.col);

                if (gridElement && gridElement.baseObject.canDestroyByBooster)
                {
                    createFeather(gridElement);
                }
            }
        }
    }

    private int getLevelCount()
    {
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
            int halfHeight = (count - 1) / 2;
            // Choosing another gem restores the mask light everywhere before the new column
            // segment is masked; choosing the same gem again changes nothing.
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
                for (int i = gem.row + halfHeight; i >= (gem.row - halfHeight); i--)
                {
                    var gridElement = _board.getObjectGridElement(i, gem.col);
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
