/*
 * Gray Gor sends lightning from the booster's model to MainGem, then hops it across nearby gems
 * and destroys each cell it leaves. BoosterUsed starts the attack. After 2.2 seconds,
 * ChainLightning picks the hops into destroyedGems and createStartLightning draws the first bolt.
 * When the last segment of a bolt finishes its loop, it calls createLightningPath, which destroys
 * current, draws the next bolt and moves current on. This repeats until the queue is empty, and
 * then the clips are wound down. current, destroyedGems and movieClips are shared by these steps.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterGrayGor : BaseBooster
{
    public BoosterGrayGor()
    {
        this.BoosterType = BOOSTER_GRAY_GOR;
        this.color = "Gray";
    }

    /// <summary>
    /// The cell the lightning is at; each createLightningPath call passes it to Destructor before
    /// moving on.
    /// </summary>
    public GridElement current;

    /// <summary>
    /// Every bolt segment and ring spawned during one use, kept so RemoveAllMovieClips can stop
    /// them.
    /// </summary>
    public List<MovieClipLoop> movieClips;
    /// <summary>
    /// Filled by ChainLightning and drained one cell per createLightningPath call.
    /// </summary>
    public Queue<GridElement> destroyedGems = new Queue<GridElement>();

    public override void BoosterUsed()
    {
        base.BoosterUsed();
        // Clips from an earlier use are only dropped from the list here, not destroyed.
        if (movieClips == null)
            movieClips = new List<MovieClipLoop>();
        else movieClips.Clear();

        this.model.Attack();

        // ChainLightning must run before createStartLightning because it sets current, which the
        // first bolt aims at. The 5 second completion call does not wait on the chain's events.
        DOVirtual.DelayedCall(2.2f, delegate ()
        {
            this.soundAttack();
            this.ChainLightning();
            this.createStartLightning();

        }, true);

        DOVirtual.DelayedCall(5f, delegate ()
        {
            this.BoosterUsedComplete();

        }, true);

    }


    /// <summary>
    /// Each hop looks around the element, keeps the non-immortal cells and picks one at random as
    /// the next hop. A hop that finds none leaves element unchanged, so the next search starts from
    /// the same place and the queue can end up shorter than the hop count. Nothing here excludes a
    /// cell that was already queued.
    /// </summary>
    private void ChainLightning()
    {
        current = this._board.getObjectGridElement(MainGem.row, MainGem.col);
        GridElement element = current;

        int hopCount = getLevelCount();
        for (int i = 0; i < hopCount; i++)
        {
            if (element)
            {
                List<GridElement> _elements = this._board.getGridElementAround(element.row, element.col, 3);

                List<GridElement> _objectEffect = this.clearGridElement(_elements);
                if (_objectEffect != null && _objectEffect.Count > 0)
                {
                    GridElement _current = ObjectUtil.RandomSelect<GridElement>(_objectEffect);
                    if (_current)
                    {
                        element = _current;
                        destroyedGems.Enqueue(element);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps cells that exist, hold an object, and whose object is not immortal; the result may be
    /// empty but is never null.
    /// </summary>
    private List<GridElement> clearGridElement(List<GridElement> gridObjects)
    {
        List<GridElement> result = new List<GridElement>();
        foreach (GridElement gr in gridObjects)
        {
            if (gr && gr.baseObject && !gr.baseObject.isImmortal)
            {
                result.Add(gr);
            }
        }
        return result;
    }

    public void createStartLightning()
    {
        List<Vector3> points = new List<Vector3>();

        // The model's anchor is turned into the local space of the grid's parent so it can be
        // measured against current's localPosition; z is flattened to keep the distance in the
        // board plane.
        Vector3 start = current.transform.parent.InverseTransformPoint(model.point.position);
        start.z = 0f;

        Vector3 end = current.transform.localPosition;

        float distance = Vector3.Distance(start, end);

        // For example, a distance of 2.4 grid sizes gives stepCount 3, so points go at t = 1/3 and
        // 2/3 and then the end, making three equal segments. A distance of one grid size or less
        // yields only the end point.
        int stepCount = Mathf.CeilToInt(distance / Const.GridSize);

        if (stepCount > 1)
        {
            float step = 1f / stepCount;
            float t = step;

            for (int i = 0; i < stepCount - 1; i++)
            {
                Vector3 position = Vector3.Lerp(start, end, t);
                points.Add(position);
                t += step;
            }
        }


        points.Add(end);
        // Segments are placed from here, with start re-expressed in EffectContainer's local space;
        // each later segment starts where the previous one ended.
        start = _board.EffectContainer.transform.InverseTransformPoint(model.point.position);
        start.z = 0f;

        for (int i = 0; i < points.Count; i++)
        {
            // direction points from the segment's end back to its start and becomes the clip's up
            // axis.
            Vector3 direction = start - points[i];
            // The integer Random.Range excludes its upper bound, so one of five sprite variants, 1
            // to 5, is chosen.
            int count = UnityEngine.Random.Range(1, 6);
            MovieClipLoop ExplodeAnim = _board.factory.CreateAnimation<MovieClipLoop>("MovieClipLoopLine", null, start);
            var sprite = _board.spriteCollection.getSpritePrefix("GorLightning", "GorLightning" + count, "Gor" + count + "_", 35, 22, 5);
            ExplodeAnim.setTextures(sprite);
            ExplodeAnim.SetFirstFrame();
            ExplodeAnim.isSetNativeSize = true;
            ExplodeAnim.startLoopFrame = 5;
            ExplodeAnim.endloopFrame = 11;
            movieClips.Add(ExplodeAnim);
            ExplodeAnim.transform.up = direction;

            if (ExplodeAnim)
            {
                ExplodeAnim.init(40);

                // The path advances only when the last segment finishes its loop, once.
                if (i == points.Count - 1)
                {
                    ExplodeAnim.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE_LOOP, delegate (GameEvent Ev)
                    {
                        ExplodeAnim.eventDispatcher.removeEventListeners(null);
                        this.createLightningPath();
                    });
                }

                // Segments join the board one after another, 0.06 seconds apart. The listener on
                // the last one is attached before that clip reaches the juggler.
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    _board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, 0.06f * i);

            }

            start = points[i];

        }

    }



    /// <summary>
    /// Called from the last segment's COMPLETE_LOOP. With cells left, it rings the current cell,
    /// destroys it, draws a bolt to the next queued cell and makes that cell current, and the new
    /// bolt's last segment calls this again. With the queue empty, it destroys the final cell and
    /// lets every clip finish and be removed.
    /// </summary>
    public void createLightningPath()
    {

        if (destroyedGems.Count <= 0)
        {
            RemoveAllMovieClips();
            current.Destructor(0f);
            return;
        }
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_GOR_ACTIVATION);

        // The ring marks the cell about to be destroyed and joins the board 0.12 seconds later.
        MovieClipLoop lightningRing = _board.factory.CreateAnimation<MovieClipLoop>("AnimationBase", null, current.transform.localPosition);
        var sprite = _board.spriteCollection.getSpritePrefix("GorLightning", "GorLightningKrug", "GorC_", 35, 22, 5);
        lightningRing.setTextures(sprite);
        lightningRing.SetFirstFrame();
        lightningRing.isSetNativeSize = true;
        lightningRing.startLoopFrame = 4;
        lightningRing.endloopFrame = 11;

        if (lightningRing)
        {
            lightningRing.transform.localPosition = current.transform.localPosition;
            lightningRing.init(16);
            movieClips.Add(lightningRing);

            Singleton<GameManager>.Instance.juggler.delayCall(delegate
            {
                _board.addEffect(lightningRing.gameObject);
                Singleton<GameManager>.Instance.juggler.add(lightningRing);

            }, 0.12f);

        }


        List<Vector3> points = new List<Vector3>();
        GridElement nextElement = destroyedGems.Dequeue();
        Vector3 start = current.transform.localPosition;
        Vector3 end = nextElement.transform.localPosition;

        float distance = Vector3.Distance(start, end);

        int stepCount = Mathf.CeilToInt(distance / Const.GridSize);
        // current goes to Destructor only after its position has been read into start and used for
        // the ring.
        current.Destructor(0f);
        if (stepCount > 1)
        {
            float step = 1f / stepCount;
            float t = step;

            for (int i = 0; i < stepCount - 1; i++)
            {
                Vector3 position = Vector3.Lerp(start, end, t);
                points.Add(position);
                t += step;
            }
        }


        points.Add(end);

        for (int i = 0; i < points.Count; i++)
        {
            Vector3 direction = start - points[i];
            int count = UnityEngine.Random.Range(1, 6);
            MovieClipLoop ExplodeAnim = _board.factory.CreateAnimation<MovieClipLoop>("MovieClipLoopLine", null, start);
            var segmentSprites = _board.spriteCollection.getSpritePrefix("GorLightning", "GorLightning" + count, "Gor" + count + "_", 35, 22, 5);
            ExplodeAnim.setTextures(segmentSprites);
            ExplodeAnim.SetFirstFrame();
            ExplodeAnim.isSetNativeSize = true;
            ExplodeAnim.startLoopFrame = 5;
            ExplodeAnim.endloopFrame = 11;
            movieClips.Add(ExplodeAnim);
            ExplodeAnim.transform.up = direction;

            if (ExplodeAnim)
            {
                ExplodeAnim.init(30);
                if (i == points.Count - 1)
                {
                    ExplodeAnim.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE_LOOP, delegate (GameEvent Ev)
                    {
                        ExplodeAnim.eventDispatcher.removeEventListeners(null);
                        this.createLightningPath();
                    });
                }

                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    _board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, 0.06f * i);

            }

            start = points[i];

        }

  
        // Set last, so the next call rings and destroys this cell.
        current = nextElement;
    }

    private float getDistance(float x1, float y1, float x2, float y2)
    {
        return Mathf.Sqrt(Mathf.Pow(x2 - x1, 2) + Mathf.Pow(y2 - y1, 2));
    }

    /// <summary>
    /// Turning Loop off lets each clip play out; its COMPLETE handler then removes it from the
    /// juggler and destroys its game object. The list itself is not cleared here.
    /// </summary>
    public void RemoveAllMovieClips()
    {
        foreach (var movie in movieClips)
        {
            movie.Loop = false;
            movie.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE, delegate (GameEvent Ev)
            {
                movie.eventDispatcher.removeEventListeners(null);
                Singleton<GameManager>.Instance.juggler.remove(movie);
                UnityEngine.Object.Destroy(movie.gameObject);
            });
        }
    }

    /// <summary>
    /// Hop count is 2, 3 or 4 for levels 1 to 3, otherwise 3.
    /// </summary>
    private int getLevelCount()
    {
        if (level == 1)
            return 2;
        else if (level == 2)
            return 3;
        else if (level == 3)
            return 4;

        return 3;

    }


    /// <summary>
    /// Ignores gems this booster cannot select. The first pick puts a light mask on every object
    /// and removes it from the picked gem. Picking another gem restores the old gem's mask and
    /// removes the new one's; picking the same gem again changes nothing.
    /// </summary>
    public override void SelectBoosterHint(BaseGemObject gem)
	{        
        if (!gem.CanSelectByBooster(BoosterType)) return;

		if (SelectedGem == null)
		{
			GridElement[,] oArray = Singleton<GameManager>.Instance.board.gemArray;
            GridElement _ob;
            // Bounds come from the array itself, not from the level's width and height as in
            // UnselectedBooster.
            var iBound = oArray.GetLength(0);
            var jBound = oArray.GetLength(1);

            for (int i = 0; i < iBound; i++)
            {
                for (int j = 0; j < jBound; j++)
                {
                    _ob = oArray[i, j];
                    if (_ob != null && _ob.baseObject != null)
                    {
                        _ob.baseObject.VisibleMaskLight();
                    }
                }
            }

			SelectedGem = gem;			

            SelectedGem.DestroyMask();
        }
		else if(SelectedGem != null && SelectedGem != gem)
		{
			SelectedGem.VisibleMaskLight();
			SelectedGem = gem;			

            SelectedGem.DestroyMask();
            SelectedGem = gem;
		}
		else
		{
			SelectedGem = gem;
		}
	}
}
