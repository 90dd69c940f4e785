/*
 * Sequences gem animations on the game board and reports when every one has finished. Callers
 * queue a BaseGemObject whose Animations list holds typed entries. On each ENTER_FRAME tick,
 * onEnterFrame moves gems whose delay has passed into the playing list and dispatches on the first
 * entry's type to a DOTween- or MovieClipLoop-based handler. Every handler ends in
 * onAnimateSpriteEnd, which drops that entry and re-queues the gem until its list is empty, while
 * standalone effect clips are tracked separately through addToQueueOtherAnimation and
 * onAnimateOtherEnd. COMPLETE is dispatched when the waiting, playing and effect lists are all
 * empty, and init must run first because it creates those lists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManager
{
    /// <summary>
    /// Gems waiting for StartAnimation + DelayAnimation to pass; it may hold null entries, which
    /// onEnterFrame removes.
    /// </summary>
    private List<BaseGemObject> _queueAnimations;

    /// <summary>
    /// Gems whose current entry is running; a gem leaves this list only through onAnimateSpriteEnd,
    /// and isComplete stays false while any gem is here.
    /// </summary>
    private List<BaseGemObject> _playAnimations;

    /// <summary>
    /// Effect objects that are not gems; they are added without duplicates and leave through
    /// onAnimateOtherEnd.
    /// </summary>
    private List<GameObject> _playAnimationsOther;

    private Board _board;

    /// <summary>
    /// Listeners receive COMPLETE once the three lists are all empty, as tested by isComplete.
    /// </summary>
    public EventDispatcher eventDispatcher;

    /// <summary>
    /// The lists are not created here; init(board) must be called before anything is queued or the
    /// ENTER_FRAME handler runs.
    /// </summary>
    public AnimationManager()
    {
        eventDispatcher = new EventDispatcher();
        // Sets DOTween's pool capacity to 250 tweeners and 150 sequences.
        DOTween.SetTweensCapacity(250, 150);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Walks the queue from the end so RemoveAt does not shift entries not yet visited. A gem that
    /// a handler ends at once and re-queues is appended behind the cursor, so it waits at least
    /// until the next tick.
    /// </summary>
    private void onEnterFrame(GameEvent e)
    {
        var i = _queueAnimations.Count - 1;
        BaseGemObject o = null;
        // Time.fixedTime advances only in fixed steps and the test below is strict: a gem stamped
        // at 2.0 with DelayAnimation 0.5 starts on the first tick where fixedTime is above 2.5.
        var t = Time.fixedTime;
        for (; i >= 0; i--)
        {
            o = _queueAnimations[i];

            if (o == null)
            {
                // A null entry can be the last thing pending, so its removal still runs the
                // completion check.
                _queueAnimations.RemoveAt(i);
                onAnimateNullEnd();
                continue;
            }

            if (o.StartAnimation + o.DelayAnimation < t)
            {
                // The gem moves to the playing list before animated() runs. This keeps isComplete
                // false during the handler and lets a handler that finishes at once remove the gem
                // again.
                _queueAnimations.RemoveAt(i);
                _playAnimations.Add(o);
                animated(o);
            }
        }
    }

    private void onAnimateNullEnd()
    {
        if (isComplete())
            eventDispatcher.dispatchEventWith(GameEvents.COMPLETE);
    }

    /// <summary>
    /// Picks the handler from the type string of the first entry only, and the match is
    /// case-sensitive. Unknown types fall to animateFromSprite, which ends the entry at once so the
    /// queue keeps moving. A gem with no entries gets no handler.
    /// </summary>
    private void animated(BaseGemObject o)
    {
        if (o != null && o.Animations.Count > 0)
        {
            switch (o.Animations[0].type)
            {
                case "move":
                    move(o);
                    break;

                case "explosion":
                    explosion(o);
                    break;

                case "Drop":
                    Drop(o);
                    break;

                case "Standart":
                    Standart(o);
                    break;

                case "clone":
                    CloneElement(o);
                    break;

                case "ExplodeMatch5":
                    ExplodeMatch5(o);
                    break;
              
                case "UpElement":
                    upElement(o);
                    break;

                case "ChangeColor":
                    ChangeColor(o);
                  break;
                default:
                    animateFromSprite(o);
                    break;
            }
        }
    }

    /// <summary>
    /// Plays a one-shot clip in the front effect container at the gem's position and calls
    /// gem.Destructor(0.5f). The clip is counted in the effect list, so COMPLETE waits for it. Its
    /// COMPLETE handler removes the listener and the juggler entry, then untracks and destroys the
    /// object.
    /// </summary>
    public void HathorAnim(GridElement gem)
    {
        var clip = _board.factory.CreateAnimation<MovieClipLoop>("AnimationBaseHathor",
            _board.EffectContainerFront.transform, gem.transform.localPosition);

        var settings = new SettingsAnimation();
        settings.AtlasName = "Blocker";
        settings.AnimationName = "HatHor";
        settings.Prefix = "HatHor_";
        settings.fps = 16;
        settings.StartIndex = 17;
        settings.EndIndex = 36;
        settings.zero = 5;

        var frames = _board.spriteCollection.getSpritePrefix(settings);

        clip.setTextures(frames);
        clip.SetFirstFrame();
        clip.SetNativeSize();
        clip.isSetNativeSize = true;

        addToQueueOtherAnimation(clip.gameObject);

        if (clip != null)
        {
            clip.init(settings.fps);
            clip.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE,
                (GameEvent Ev) =>
                {
                    clip.eventDispatcher.removeEventListeners(MovieClipLoop.COMPLETE);
                    GameManager.Instance.juggler.remove(clip);
                    onAnimateOtherEnd(clip.gameObject);
                    GameObject.Destroy(clip.gameObject);
                });
            gem.Destructor(0.5f);
            GameManager.Instance.juggler.add(clip);
        }
    }
    /// <summary>
    /// Spawns a portal clip near the gem, grows a randomly chosen special gem out of it and jumps
    /// that gem onto the old one, where the board swaps the two. Only the clip is tracked in the
    /// effect list; the new gem's tweens are not counted by isComplete.
    /// </summary>
    public void TotAnim(BaseGemObject gem)
    {
        var gemPosition = gem.transform.localPosition;
        // Offsets the clip up one cell and right half a cell; with GridSize 100 it sits 100 above
        // and 50 to the right of the gem.
        gemPosition.y += Const.GridSize;
        gemPosition.x += Const.GridSize / 2;

        var clip = _board.factory.CreateAnimation<MovieClipLoop>("AnimationBaseTot",
            _board.ElementLayers.transform, gemPosition);

        var settings = new SettingsAnimation();
        settings.AtlasName = "Blocker";
        settings.AnimationName = "PortalTot";
        settings.Prefix = "Portal_";
        settings.fps = 16;
        settings.StartIndex = 17;
        settings.EndIndex = 48;
        settings.zero = 5;

        var frames = _board.spriteCollection.getSpritePrefix(settings);

        clip.setTextures(frames);
        clip.SetFirstFrame();
        clip.SetNativeSize();
        clip.isSetNativeSize = true;

        addToQueueOtherAnimation(clip.gameObject);

        if (clip != null)
        {
            clip.init(settings.fps);
            clip.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE,
                (GameEvent Ev) =>
                {
                    clip.eventDispatcher.removeEventListeners(MovieClipLoop.COMPLETE);
                    GameManager.Instance.juggler.remove(clip);
                    onAnimateOtherEnd(clip.gameObject);
                    GameObject.Destroy(clip.gameObject);
                });
            GameManager.Instance.juggler.add(clip);

            string[] arrayTot = {"match_4_row", "match_4_col", "match_T", "match_5", "match_5"};
       
            // The new gem keeps the old gem's row, column and color; only its kind is drawn from
            // arrayTot.
            var data = new GameObjectFactoryData(gem.row, gem.col, ObjectUtil.RandomSelect(arrayTot), gem.color);

            var newObject = _board.SelectBaseGem(data);
            newObject.transform.localPosition = gemPosition;
            // It starts at half size and fully dissolved (location 1), so the first sequence can
            // reveal it.
            newObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            newObject.AddDissolve();        
            newObject.uiDissolve.location = 1;        
            
            // After 0.5 s and over 1 s, the dissolve location goes from 1 to 0 while the gem
            // drifts 10 units left and grows to 0.7.
            DOTween.Sequence()
                
                .SetDelay(0.5f)

                    .Append(DOTween.To(() => newObject.uiDissolve.location, x => newObject.uiDissolve.location = x, 0, 1))             

                .Join(newObject.transform.DOLocalMoveX(newObject.transform.localPosition.x - 10, 1))
                .Join(newObject.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 1))
                .Play();

            // Starts at 1.1 s, so it overlaps the first sequence, which ends at 1.5 s. It jumps to
            // the old gem's position with height 150 in one jump over 1 s and scales to 1.
            // OnComplete is set on the sequence, so ObjectReplacement runs after the whole
            // sequence, including the joined scale.
            DOTween.Sequence()
                .SetDelay(1.1f)
                    .Append(newObject.transform.DOLocalJump(gem.transform.localPosition, 150, 1, 1))
                        .OnComplete(() =>
                        {
                            _board.ObjectReplacement(gem, newObject);                            
                        })
                    .Join(newObject.transform.DOScale(new Vector3(1, 1, 1), 1))  
                .Play();
        }
    }


/// <summary>
/// Flies a gem along a curve from its position to end over 1 s; a tween moves helper.val from 0 to
/// 1 and getPointValue maps it through p0, p1 and p2. The gem enters the playing list directly,
/// bypassing the queue and its delay. It leaves through onAnimateSpriteEnd, which also drops its
/// first Animations entry and re-queues it if more remain.
/// </summary>
public void RaMotion(BaseGemObject from,Vector3 end, bool Main)
    {
        var start = from.transform.localPosition;

        var x = (start.x + end.x) / 2;
        var y = (end.y + start.y) / 2;

        // p1 is the midpoint shifted by 100 on both axes, or by -100 when Main is true, so the two
        // kinds of flight bend to opposite sides. Example: start (0,0) and end (200,0) give p1
        // (200,100), or (0,-100) when Main is true.
        var curveOffset = 100;
        if (Main)
        {
            curveOffset = -100;
        }

        var p0 = new Vector2(start.x, start.y);
        var p1 = new Vector2(x + curveOffset, y + curveOffset);
        var p2 = (Vector2) end;

        var helper = new GoalCollectHelper() {val = 0};

        _playAnimations.Add(from);

        DOTween.To(() => helper.val, value => helper.val = value, 1, 1).OnUpdate((() =>
            {
                var pos = _board.getPointValue(helper.val, p0, p1, p2);
                // z is forced to 0 on every update.
                from.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            }))
            .OnComplete(() => { onAnimateSpriteEnd(from); });
    }

    /// <summary>
    /// Ignores an object already tracked, so a single onAnimateOtherEnd call untracks it.
    /// </summary>
    public void addToQueueOtherAnimation(GameObject go)
    {
        if (_playAnimationsOther.IndexOf(go) == -1)
            _playAnimationsOther.Add(go);
    }

    /// <summary>
    /// Dissolves the gem to 0.8 over 1 s, swaps its color at that point, then dissolves back to 0
    /// over 1 s before ending the entry. The target color is read up front, and Animations[0] stays
    /// in place until onAnimateSpriteEnd removes it.
    /// </summary>
    private void ChangeColor(BaseGemObject o)
    {
        o.AddDissolve();
        var color = o.Animations[0].data.color;
       
        DOTween.To(() => o.uiDissolve.location, x => o.uiDissolve.location = x, 0.8f, 1).OnComplete(() =>
        {
            o.ChangeColor(color);

            DOTween.To(() => o.uiDissolve.location, x => o.uiDissolve.location = x, 0, 1).OnComplete(() =>
            {      
                onAnimateSpriteEnd(o);
            });
        });
    }

    /// <summary>
    /// Takes the next queued position and moves there over 0.4 s. The entry ends when the UpElement
    /// clip fires COMPLETE, not when the move ends. The clip is started in OnStart, and the code
    /// requires o to be an UpElement.
    /// </summary>
    private void upElement(BaseGemObject o)
    {
        var pos = o.Animations[0].data.positions.Dequeue();

        var duration = 0.4f;
      
        DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x, pos, duration)
             
            .OnStart(() =>
            {
                var clip = (o as UpElement).clip;
                clip.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE,
                    (GameEvent Ev) =>
                    {
                        clip.eventDispatcher.removeEventListeners(MovieClipLoop.COMPLETE);
                        GameManager.Instance.juggler.remove(clip);
                        onAnimateSpriteEnd(o);
                    });
                GameManager.Instance.juggler.add(clip);
            })
            .OnComplete(() =>
            {
                
            });
    }

    /// <summary>
    /// Calls checkAtlas for GorLightning before any frames are read. It then chains lightning from
    /// the gem's own grid cell through the cells queued in data.to.
    /// </summary>
    private void ExplodeMatch5(BaseGemObject o)
    {
        _board.spriteCollection.checkAtlas("GorLightning", "Materials/GorLightning");

        var path = o.Animations[0].data.to;
        var startElement = _board.getObjectGridElement(o.row, o.col);

        var clipList = new List<MovieClipLoop>();
        var destructors = new List<GridElement>();
        
        createLightningPath(path, startElement, clipList, destructors, o);
    }
    
    /// <summary>
    /// Draws one hop of the lightning chain per call and recurses until the queue runs out. Each
    /// call skips empty cells, records current for destruction, puts a looping ring on it, finds
    /// the next non-empty cell and lays segment clips toward it. The last segment's COMPLETE_LOOP
    /// makes next the current cell for the following call. All clips go into movieClips so
    /// RemoveAllMovieClips can stop them together.
    /// </summary>
    public void createLightningPath(Queue<GridElement> destroyedGems, GridElement current, List<MovieClipLoop> movieClips, List<GridElement> destructors, BaseGemObject o)
    {
        // Cells that are null or hold no baseObject are discarded, so cells whose gem is already
        // gone get no lightning.
        while ((current == null || current.baseObject == null) && destroyedGems.Count > 0)
        {
            current = destroyedGems.Dequeue();
        }
        // This runs on the final call too, so the last cell of the chain is destroyed as well.
        destructors.Add(current);
        
        // An empty queue ends the chain: the clips are released, all recorded cells are destroyed
        // and the source entry is ended.
        if (destroyedGems.Count <= 0)
        {
            RemoveAllMovieClips(movieClips, destructors, o);
            return;
        }
        
        // A ring on the current cell whose frames 4 to 11 repeat until RemoveAllMovieClips clears
        // Loop. It is shown and started 0.12 s later.
        var startLightning = _board.factory.CreateAnimation<MovieClipLoop>("AnimationBase", null, current.transform.localPosition);
        var startLightningFrames = _board.spriteCollection.getSpritePrefix("GorLightning", "Match5Krug", "Match5Krug_", 35, 22, 5);

     
        startLightning.setTextures(startLightningFrames);
        startLightning.SetFirstFrame();
        startLightning.isSetNativeSize = true;
        startLightning.startLoopFrame = 4;
        startLightning.endloopFrame = 11;
     
        if (startLightning)
        {
            startLightning.transform.localPosition = current.transform.localPosition;            
            startLightning.init(16);
            movieClips.Add(startLightning);
            
            GameManager.Instance.juggler.delayCall(() =>
            {
                _board.addEffect(startLightning.gameObject);	
                GameManager.Instance.juggler.add(startLightning);
            }, 0.12f);
        }

        var positions = new List<Vector3>();

        GridElement next = null;
        while ((next == null || next.baseObject == null) && destroyedGems.Count > 0)
        {
            next = destroyedGems.Dequeue();
        }

        // No usable cell was left, so the recursive call finds the queue empty and ends the chain.
        if (next == null)
        {
            createLightningPath(destroyedGems, current,  movieClips, destructors, o);
            return;
        }     
        
        var from = current.transform.localPosition;
        var to = next.transform.localPosition;
        var distance = Vector3.Distance(from, to);
        // Splits the hop into one segment per grid cell of distance. Example: 2.5 cells gives
        // count 3, with points at 1/3 and 2/3 of the way and then at to, so three segments.
        var count = Mathf.CeilToInt(distance / Const.GridSize);

        GameManager.Instance._soundManager.playSound(SoundManager.SOUND_GOR_ACTIVATION);

        if (count > 1)
        {
            var percent = 1f / count;
            var percentNext = percent;
            for (var i = 0; i < count - 1; i++)
            {
                var position = Vector3.Lerp(from, to, percentNext);
                positions.Add(position);
                percentNext += percent;
            }
        }

        positions.Add(to);

        for (var i = 0; i < positions.Count; i++)
        {
            
            // Each piece runs from the previous point to its end point. Setting transform.up to the
            // previous point minus the end point turns the sprite along that segment.
            var direction = from - positions[i];

            // Range on ints excludes the upper bound, so one of five frame sets, Match5_1 to
            // Match5_5, is used.
            var random = UnityEngine.Random.Range(1, 6);


            var ExplodeAnim = _board.factory.CreateAnimation<MovieClipLoop>("MovieClipLoopLine", null, from);

            var explodeAnimFrames =
                _board.spriteCollection.getSpritePrefix("GorLightning", "Match5_" + random, $"T{random}_", 35, 22, 5);

          

            ExplodeAnim.setTextures(explodeAnimFrames);
            ExplodeAnim.SetFirstFrame();
            ExplodeAnim.isSetNativeSize  = true;
            ExplodeAnim.startLoopFrame = 5;
            ExplodeAnim.endloopFrame = 11;
            movieClips.Add(ExplodeAnim);
            
            ExplodeAnim.transform.up = direction;

            if (ExplodeAnim)
            {
                ExplodeAnim.init(60);
                // Only the last piece drives the recursion. Earlier pieces just loop until
                // RemoveAllMovieClips stops them.
                if (i == positions.Count - 1)
                {
                    ExplodeAnim.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE_LOOP, (GameEvent Ev) =>
                    {
                        ExplodeAnim.eventDispatcher.removeEventListeners(null);
                        current = next;
                        createLightningPath(destroyedGems, current,  movieClips, destructors, o);
                    });
                }
                
                // Segments appear 0.08 s apart, so the bolt grows from current toward next.
                DOVirtual.DelayedCall(0.08f * i, () =>
                {
                    _board.addEffect(ExplodeAnim.gameObject);	
                    GameManager.Instance.juggler.add(ExplodeAnim);
                });
            }

            // The next segment starts where this one ended.
            from = positions[i];
        }
    }
    
    /// <summary>
    /// Ends the chain. Each clip has Loop cleared so it plays on to COMPLETE, then destroys itself
    /// and leaves the juggler. Every recorded cell's Destructor(0f) runs at once, and the source
    /// entry ends immediately without waiting for the clips, which isComplete does not count.
    /// </summary>
    public void RemoveAllMovieClips(List<MovieClipLoop> movieClips, List<GridElement> destructors, BaseGemObject source)
    {
        foreach (var movie in movieClips)
        {
            movie.Loop = false;
            movie.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE,
                (GameEvent Ev) =>
                {
                    movie.eventDispatcher.removeEventListeners(MovieClipLoop.COMPLETE);
                    GameObject.Destroy(movie.gameObject);
                    GameManager.Instance.juggler.remove(movie);
                });
        }

        foreach (var gem in destructors)
        {
            if (gem != null)
            {
                gem.Destructor(0f);
            }
        }
        onAnimateSpriteEnd(source);
    }

    /// <summary>
    /// Interpolates linearly from start to end and adds an arc. f(t) = 4·height·t·(1 − t) is 0 at t
    /// = 0 and t = 1 and peaks at height when t = 0.5. Example: start y 0, end y 100, height 50 and
    /// t 0.5 give y = 50 + 50 = 100.
    /// </summary>
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t) {
        Func<float, float> f = x => -4 * height * x * x + 4 * height * x;
       
        var mid = Vector3.Lerp(start, end, t);

        return new Vector3(mid.x, f(t) + Mathf.Lerp(start.y, end.y, t), mid.z);
    }
    
    /// <summary>
    /// Requires o to be a CloneDynamicBlocker whose entry data is AnimationDataClone. It moves o
    /// onto cloneObj over 1 s while o's clip plays. On start, cloneObj shrinks to nothing in 0.4 s,
    /// and then o takes cloneObj's row and column and the board puts o in its place.
    /// </summary>
    private void CloneElement(BaseGemObject o)
    {
        if (o != null)
        {
            var cloneObj = (o.Animations[0].data as AnimationDataClone).cloneObj;
            var clip = (o as CloneDynamicBlocker).clip;
            GameManager.Instance.juggler.add(clip);
            DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x, cloneObj.transform.localPosition, 1f)
                .OnStart(() =>
                {
                    DOTween.To(() => cloneObj.transform.localScale, x => cloneObj.transform.localScale = x,
                        new Vector3(0, 0, 0), 0.4f).OnComplete(() =>
                    {
                        o.row = cloneObj.row;
                        o.col = cloneObj.col;
                        _board.ObjectReplacement(cloneObj, o);
                    });
                    // This runs in OnStart, 0.4 s before o's row and column change, so the new
                    // CloneBlocker is created at o's original cell and added to the gem array.
                    var data = new GameObjectFactoryData(o.row, o.col, "CloneBlocker");
                 
                    var newObject = _board.SelectBaseGem(data);
                    
                    _board.AddToGemArray(newObject);
                    GameManager.Instance._soundManager.playSound(SoundManager.SOUND_CLONE_BLOCKER);
                })
                .OnComplete(() =>
                {
                    // The entry ends when the 1 s move finishes, right after the clip leaves the
                    // juggler.
                    GameManager.Instance.juggler.remove(clip);
                    onAnimateSpriteEnd(o);
                });
        }
    }

    /// <summary>
    /// Shrinks the gem to zero scale in 0.4 s, then ends the entry. onAnimateSpriteEnd destroys the
    /// gem only if countMatch has reached MatchToDestroy.
    /// </summary>
    private void Standart(BaseGemObject o)
    {
        DOTween.To(() => o.transform.localScale, x => o.transform.localScale = x, new Vector3(0, 0, 0), 0.4f)
            .OnComplete(() => { onAnimateSpriteEnd(o); });
    }

    /// <summary>
    /// Plays the destroy sound and hides a gem that has reached MatchToDestroy; the same test in
    /// onAnimateSpriteEnd destroys it when the entry ends. When settings.animation is set, a clip
    /// built from the entry's settings plays and the entry ends on its COMPLETE; otherwise the
    /// entry ends at once.
    /// </summary>
    private void explosion(BaseGemObject o)
    {
        GameManager.Instance._soundManager.playSound(o.soundDestroyedName);
        if (o.countMatch >= o.MatchToDestroy)
        {
            o.gameObject.SetActive(false);
        }

        var settings = o.Animations[0].settings;
        if (settings.animation)
        {
            var ExplodeAnim = _board.factory.CreateAnimation<MovieClipLoop>(settings.PrefabName, null,
                o.transform.localPosition);

            var explodeAnimFrames =
                _board.spriteCollection.getSpritePrefix(settings);

            ExplodeAnim.setTextures(explodeAnimFrames);
            ExplodeAnim.SetFirstFrame();
            ExplodeAnim.isSetNativeSize = true;

            // Layer 0 goes to the board's effect layer and layer 1 to the front one; any other
            // value calls neither.
            if (settings.layer == 0)
            {
                _board.addEffect(ExplodeAnim.gameObject);
            }

            if (settings.layer == 1)
            {
                _board.addEffectFront(ExplodeAnim.gameObject);
            }


            ExplodeAnim.init(settings.fps);

            ExplodeAnim.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE,
                (GameEvent Ev) =>
                {
                    GameManager.Instance.juggler.remove(ExplodeAnim);
                    GameObject.Destroy(ExplodeAnim.gameObject);
                    ExplodeAnim = null;
                    onAnimateSpriteEnd(o);
                });

            GameManager.Instance.juggler.add(ExplodeAnim);
        } else
        {
            onAnimateSpriteEnd(o);
        }
       
    }

    /// <summary>
    /// Fallback for unrecognized types: it ends the entry without animating.
    /// </summary>
    private void animateFromSprite(BaseGemObject o)
    {
        onAnimateSpriteEnd(o);
    }

    /// <summary>
    /// Uses one queued position per move entry and tweens there in 0.4 s; with no positions left,
    /// the entry ends immediately.
    /// </summary>
    private void move(BaseGemObject o)
    {
        try
        {
            if (o.Animations[0].data.positions.Count > 0)
            {
                var pos = o.Animations[0].data.positions.Dequeue();

                var duration = 0.4f;
                
                DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x, pos, duration)
                    .OnComplete(() => { onAnimateSpriteEnd(o); });
            }
            else
            {
                onAnimateSpriteEnd(o);
            }
        }
        catch
        {
            Debug.Log(string.Empty);
        }
    }

    /// <summary>
    /// Drops a gem along pathFall in one sequence that is paused while it is built and then played.
    /// Each step becomes a FallObject, and its distance from the previous point sets a tween length
    /// of factor × distance, so speed is even along the path. PortalOut steps shrink and fade the
    /// gem out, hop it to half a cell above the step and grow it back in. The drop sound plays and
    /// the entry ends after the last step; only single-step drops bounce.
    /// </summary>
    private void Drop(BaseGemObject o)
    {
        float duration = 0f;

        var fallPoints = new List<FallObject>();

        Sequence s = DOTween.Sequence();
        s.Pause();

        float startX;
        float startY;

        startX = o.transform.position.x;
        startY = o.transform.position.y;

        var pathFall = o.Animations[0].data.pathFall;

        var countPath = pathFall.Count;
        
        // A y threshold half a cell above the respawn row in this column. An inactive gem is
        // reactivated once it falls below it, so it stays hidden until it enters the board.
        var respawnPosition = _board.gemArray[o.Animations[0].respawn, o.col].transform.localPosition.y + Const.GridSize / 2;
    
        for (int i = 0; i < countPath; i++)
        {
            // pathFall entries store the row in x and the column in y.
            var col = pathFall[i].y;
            var row = pathFall[i].x;

            float x = GridElement.positionCol(col);
            float y = GridElement.positionRow(row);

            var distance = getDistance(startX, startY, x, y);
            duration += distance;
            
            var point = new FallObject();
            point.x = x;
            point.y = y;
            point.distance = distance;
            point.PortalOut = pathFall[i].PortalOut;
            point.PortalIn = pathFall[i].PortalIn;
            fallPoints.Add(point);

            startX = x;
            startY = y;
        }

        var factor = 0.0007843137355f;

        // Multi-step path: the first step carries the reactivation check, the last step ends the
        // entry, and the steps between only move.
        if (fallPoints.Count > 1)
        {
            for (var i = 0; i < fallPoints.Count; i++)
            {
                if (fallPoints[i].PortalOut)
                {
                    // Portal exit: over 0.1 s the gem shrinks and fades out while moving, at the
                    // same x, to half a cell below the PortalIn height.
                    s.Append(o.transform.DOScale(0, 0.1f))
                        .Join(o.imageGem.DOFade(0, 0.1f))
                        .Join(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                                new Vector3(o.transform.localPosition.x, fallPoints[i].PortalIn -  Const.GridSize / 2), 0.1f));

                    // A 0.05 s hop to half a cell above the step's position.
                    s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                        new Vector3(fallPoints[i].x, fallPoints[i].y + Const.GridSize / 2, 0), 0.05f));

                    if (i == fallPoints.Count - 1)
                    {
                        // Grows to Const.scale + 0.05 while fading back in and settling on the
                        // step.
                        s.Append(o.transform.DOScale(1 * Const.scale + 0.05f, 0.2f))
                            .Join(o.imageGem.DOFade(1, 0.2f))
                            .Join(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                                new Vector3(fallPoints[i].x, fallPoints[i].y), 0.2f))
                            .OnComplete(() =>
                            {
                                onAnimateSpriteEnd(o);
                                GameManager.Instance._soundManager.playSoundOnce(SoundManager.SOUND_DROP_OBJECT);
                            });
                        
                        // A portal on the last step leaves the loop once the completion callback
                        // is attached.
                        break;
                    }
                    else
                    {
                        s.Append(o.transform.DOScale(1 * Const.scale + 0.05f, 0.2f))
                            .Join(o.imageGem.DOFade(1, 0.2f))
                            .Join(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                                new Vector3(fallPoints[i].x, fallPoints[i].y), 0.2f));

                        continue;
                    }
                }

                if (i == 0)
                {
                    s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                        new Vector3(fallPoints[i].x, fallPoints[i].y, 0), factor * fallPoints[i].distance).OnUpdate(() =>
                    {
                        if (o == null)
                            return;

                        if (!o.gameObject.activeSelf)
                        {
                            if (o.transform.localPosition.y < respawnPosition)
                            {
                                o.gameObject.SetActive(true);
                            }
                        }
                    }));

                    continue;
                }

                if (i == fallPoints.Count - 1)
                {
                    s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                        new Vector3(fallPoints[i].x, fallPoints[i].y, 0), factor * fallPoints[i].distance)
                        .OnComplete(() =>
                        {
                            GameManager.Instance._soundManager.playSoundOnce(SoundManager.SOUND_DROP_OBJECT);
                            onAnimateSpriteEnd(o);
                        }));

                    continue;
                }

                s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                    new Vector3(fallPoints[i].x, fallPoints[i].y, 0), factor * fallPoints[i].distance));
            }
        
            s.Play();
        }
        else
        {          
            // Here pathFall has a single step. Like the multi-step branch, it reads fallPoints[0],
            // so an empty path cannot be handled.
            if (fallPoints[0].PortalOut)
            {
                s.Append(o.transform.DOScale(0, 0.1f))
                    .Join(o.imageGem.DOFade(0, 0.1f))
                    .Join(o.transform.DOLocalMoveY(o.transform.localPosition.y - Const.GridSize / 2, 0.1f));

                s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                    new Vector3(fallPoints[0].x, fallPoints[0].y + Const.GridSize / 2, 0), 0.05f));

                s.Append(o.imageGem.DOFade(1, 0.1f))
                    .Join(o.transform.DOScale(1 * Const.scale + 0.05f, 0.1f))
                    .Join(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                            new Vector3(fallPoints[0].x, fallPoints[0].y, 0), 0.1f)
                        .OnComplete(() =>
                        {
                            GameManager.Instance._soundManager.playSoundOnce(SoundManager.SOUND_DROP_OBJECT);
                            onAnimateSpriteEnd(o);
                        }));

                s.Play();
            
                return;
            }
            
            s.Append(DOTween.To(() => o.transform.localPosition, x => o.transform.localPosition = x,
                    new Vector3(fallPoints[0].x, fallPoints[0].y, 0), factor * fallPoints[0].distance).OnUpdate(() =>
                    {
                        if (o == null)
                            return;

                        if (!o.gameObject.activeSelf)
                        {
                            if (o.transform.localPosition.y < respawnPosition)
                            {
                                o.gameObject.SetActive(true);
                            }
                        }
                    })
                .OnComplete(() =>
                {
                    GameManager.Instance._soundManager.playSoundOnce(SoundManager.SOUND_DROP_OBJECT);
                    onAnimateSpriteEnd(o);
                }));
            s.Play();
            // The delay is 0.3 s shorter than the fall, so the 0.3 s squash finishes as the gem
            // lands. Example: a 0.5 s fall starts the squash at 0.2 s.
            bounceHorizontal(o, factor * fallPoints[0].distance - 0.3f);
        }
    }

    /// <summary>
    /// After the delay, squashes the gem to 1.2× width and 0.8× height over 0.3 s with an InBack
    /// ease, setting z scale to 0. It then calls returnToNormal with the default scale, so the gem
    /// ends at scale 1 on every axis. Example: a starting scale of 1 gives (1.2, 0.8, 0) during the
    /// squash.
    /// </summary>
    public static void bounceHorizontal(BaseGemObject sp, float delay)
    {
        var stretch = 0.2f;
        var scale = sp.transform.localScale.x;
        sp.transform.DOScale(new Vector3((1 + stretch) * scale, (1 - stretch) * scale, 0), 0.3f)
            .OnComplete(() => { returnToNormal(sp); })
            .SetEase(Ease.InBack)
            .SetDelay(delay);
    }

    /// <summary>
    /// Tweens the gem to a uniform scale in 0.2 s with an OutBack overshoot; a null gem is only
    /// logged.
    /// </summary>
    public static void returnToNormal(BaseGemObject gem, float scale = 1)
    {
        if (gem == null)
        {
            Debug.Log("returnToNormal null");
            return;
        }
        
        gem.transform.DOScale(new Vector3(scale, scale, scale), 0.2f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Euclidean distance between two points; Drop uses it to size each path step.
    /// </summary>
    private float getDistance(float x1, float y1, float x2, float y2)
    {
        return Mathf.Sqrt(Mathf.Pow(x2 - x1, 2) + Mathf.Pow(y2 - y1, 2));
    }

    /* --====PUBLIC METHODS====-- */
    public void init(Board board)
    {
        // Creates the three lists and subscribes onEnterFrame to the global ENTER_FRAME event.
        // Until this runs, every other method would use null lists.
        _queueAnimations = new List<BaseGemObject>();

        _playAnimations = new List<BaseGemObject>();
        
        _playAnimationsOther = new List<GameObject>();


        _board = board;

        GameManager.Instance._GlobalEventDispatcher.addEventListener(GameEvents.ENTER_FRAME, onEnterFrame);
    }


    /// <summary>
    /// Adds a gem only once and stamps StartAnimation with the current fixedTime, so DelayAnimation
    /// counts from now. Re-queuing from onAnimateSpriteEnd restarts that delay before every entry.
    /// A null gem is queued without a stamp and later dropped by onEnterFrame.
    /// </summary>
    internal void queueAnimation(BaseGemObject o)
    {
        if (_queueAnimations.IndexOf(o) == -1)
        {
            if (o != null)
            {
                o.StartAnimation = Time.fixedTime;
            }
           
            _queueAnimations.Add(o);
        }
    }

    /// <summary>
    /// True only when nothing is waiting, playing or running as a tracked effect.
    /// </summary>
    public bool isComplete()
    {
        return ((_queueAnimations.Count == 0) && (_playAnimations.Count == 0) && (_playAnimationsOther.Count == 0));
    }

    /// <summary>
    /// Every handler calls this when an entry finishes. It removes the finished entry and takes the
    /// gem out of the playing list. If entries remain, the gem is re-queued and the method returns
    /// without a completion check, since the queue is not empty. Otherwise a gem that reached
    /// MatchToDestroy is destroyed and COMPLETE fires if all lists are empty. A null gem only
    /// removes a null playing entry and runs the check.
    /// </summary>
    public void onAnimateSpriteEnd(BaseGemObject o, bool param2 = false)
    {
        if (o != null)
        {
            if (o.Animations.Count > 0)
            {
                o.Animations.RemoveAt(0);
            }
                

            var index = _playAnimations.IndexOf(o);
            if (index >= 0)
            {
                _playAnimations.RemoveRange(index, 1);
            }

            if (o.Animations.Count > 0)
            {
                queueAnimation(o);
                return;
            }

            if (o.countMatch >= o.MatchToDestroy)
            {
                GameObject.Destroy(o.gameObject);
                o = null;
            }
        }
        else
        {
            var index = _playAnimations.IndexOf(o);
            if (index >= 0)
            {
                _playAnimations.RemoveRange(index, 1);
            }
        }


        if (isComplete())
            eventDispatcher.dispatchEventWith(GameEvents.COMPLETE);
    }

    /// <summary>
    /// Untracks an effect object, then dispatches "complete" when all lists are empty.
    /// </summary>
    public void onAnimateOtherEnd(GameObject go)
    {
        if (go != null)
        {
            var index = _playAnimationsOther.IndexOf(go);
            if (index >= 0)
            {
                _playAnimationsOther.RemoveRange(index, 1);
            }
        }

        if (isComplete())
            eventDispatcher.dispatchEventWith("complete");
    }

    /// <summary>
    /// Clears the bookkeeping only. Tweens and clips already running keep going, and their
    /// callbacks still call onAnimateSpriteEnd or onAnimateOtherEnd.
    /// </summary>
    public void reset()
    {
        if (_queueAnimations.Count > 0)
        {
            _queueAnimations.Clear();
        }

        if (_playAnimations.Count > 0)
        {
            _playAnimations.Clear();
        }
        
        if (_playAnimationsOther.Count > 0)
        {
            _playAnimationsOther.Clear();
        }
    }
}
