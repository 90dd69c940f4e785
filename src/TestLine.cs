/*
 * Plays lightning animations across the board through the GameManager's juggler. ColLine, RowLine
 * and TLine wait 2 s, cut straight paths from cell (4,4) to edge cells into grid-sized points, and
 * reveal one "Molnyi" animation per point at 0.24 s intervals. TestLineBooster fills destroyedGems
 * and calls createLightningPath, which draws "Molnyi2" segments from current to the next queued
 * cell and starts the following link from a segment's Complete event. Every animation destroys
 * itself and leaves the juggler on Complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestLine : MonoBehaviour
{
    /// <summary>
    /// Start cell of the next lightning link; createLightningPath replaces it with each cell it
    /// reaches.
    /// </summary>
    public GridElement current;
    public Board board;
    public Transform position;
    /// <summary>
    /// Targets are used one per link, in queue order; the chain stops when the queue is empty.
    /// </summary>
    public Queue<GridElement> destroyedGems = new Queue<GridElement>();
    private void Update()
    {
        // Runs every frame, so whatever element is current at that moment is pinned to the world
        // position of position.
        current.transform.position = position.position;
    }

    /// <summary>
    /// Draws two lines from (4,4): one to (0,4) rotated 90° about Z and one to (8,4) rotated 270°.
    /// Each animation is created at once but added to the board and juggler 0.24 s × its index
    /// later, so a 5-point path is fully shown 0.96 s after the 2 s wait. Both paths start at
    /// (4,4), so two animations play there together.
    /// </summary>
    public void ColLine()
    {
        Singleton<GameManager>.Instance.juggler.delayCall(delegate
        {
            board = Singleton<GameManager>.Instance.board;
            Vector3 localPosition = board.getObjectGridElement(4,4).transform.localPosition;
            GridElement next = board.getObjectGridElement(0,4);
            var path = GetPath(localPosition, next.transform.localPosition);
            for (int i = 0; i < path.Count; i++)
            {
                // ExplodeAnim is declared inside the loop body, so each delayed callback captures
                // its own animation.
                var ExplodeAnim = createLightingPrefab(path[i],90);
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
            GridElement next2 = board.getObjectGridElement(8,4);
            var path2 = GetPath(localPosition, next2.transform.localPosition);
            for (int i = 0; i < path2.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path2[i],270); 
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
        }, 2f);
    }

    /// <summary>
    /// Follows ColLine's pattern toward (4,8) and (4,0), after a board shake.
    /// </summary>
    public void RowLine()
    {
        Singleton<GameManager>.Instance.juggler.delayCall(delegate
        {
            board = Singleton<GameManager>.Instance.board;
            board.shake(40);
            Vector3 localPosition = board.getObjectGridElement(4,4).transform.localPosition;
            GridElement next = board.getObjectGridElement(4,8);
            var path = GetPath(localPosition, next.transform.localPosition);
            for (int i = 0; i < path.Count; i++)
            {
                // With no angle given, the default 0 passes the angle check, so the rotation is
                // set to identity rather than kept from the prefab.
                var ExplodeAnim = createLightingPrefab(path[i]);
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
            GridElement next2 = board.getObjectGridElement(4,0);
            var path2 = GetPath(localPosition, next2.transform.localPosition);
            for (int i = 0; i < path2.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path2[i],180); 
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
        }, 2f);
    }
    
    /// <summary>
    /// Draws four diagonal lines from (4,4) to (1,1), (1,8), (8,8) and (8,1) at 135°, 45°, 315° and
    /// 225°. All are timed from the same start, so they grow together.
    /// </summary>
    public void TLine()
    {
        Singleton<GameManager>.Instance.juggler.delayCall(delegate
        {
            board = Singleton<GameManager>.Instance.board;
            board.shake(40);
            Vector3 localPosition = board.getObjectGridElement(4,4).transform.localPosition;
            GridElement next = board.getObjectGridElement(1,1);
            var path = GetPath(localPosition, next.transform.localPosition);
            for (int i = 0; i < path.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path[i],135);
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }

            GridElement next2 = board.getObjectGridElement(1,8);
            var path2 = GetPath(localPosition, next2.transform.localPosition);
            for (int i = 0; i < path2.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path2[i],45); 
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }

            GridElement next3 = board.getObjectGridElement(8,8);
            var path3 = GetPath(localPosition, next3.transform.localPosition);
            for (int i = 0; i < path3.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path3[i],315);
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
            GridElement next4 = board.getObjectGridElement(8,1);
            var path4 = GetPath(localPosition, next4.transform.localPosition);
            for (int i = 0; i < path4.Count; i++)
            {
                var ExplodeAnim = createLightingPrefab(path4[i],225); 
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    board.addEffect(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.24f * i));
            }
        }, 2f);
    }

    /// <summary>
    /// Returns the start point, evenly spaced interior points and the end point, with gaps no wider
    /// than Const.GridSize. Example: a distance of 4 grid sizes gives steps 4 and stepSize 0.25,
    /// adding t = 0.25, 0.5 and 0.75, so five points. With steps 0 or 1 only [current, next] comes
    /// back, which are two equal points when the distance is 0.
    /// </summary>
    public List<Vector3> GetPath(Vector3 current, Vector3 next)
    {
        List<Vector3> points = new List<Vector3>();
        float distance = Vector3.Distance(current, next);
        int steps = Mathf.CeilToInt(distance / Const.GridSize);
        points.Add(current);
        if (steps>1)
        {
            float stepSize = 1f / steps;
            float t = stepSize;
            for (int i = 0; i < steps - 1; i++)
            {
                Vector3 interpolatedPosition = Vector3.Lerp(current, next, t);
                points.Add(interpolatedPosition);

                t += stepSize;
            }
        }
        points.Add(next);
        return points;
    }
    
    /// <summary>
    /// Builds one "Molnyi" animation at position and hooks its Complete event to destroy it and
    /// remove it from the juggler. It is not added to the juggler or the board here; callers do
    /// that after their delay. Returns null if the factory does.
    /// </summary>
    public MovieClip createLightingPrefab(Vector3 position, int angle = 0)
    {
        var ExplodeAnim = board.factory.CreateAnimation<MovieClip>("Molnyi", null, position);
        if (ExplodeAnim != null) {
            ExplodeAnim.init(20);
            // angle is a Z rotation in degrees. A negative value keeps the prefab's own rotation.
            if (angle >= 0)
            {
                ExplodeAnim.transform.rotation = Quaternion.Euler(0,0,angle);
            }
            ExplodeAnim.eventDispatcher.addEventListener("Complete", delegate(GameEvent Ev)
            {
                Destroy(ExplodeAnim.gameObject);
                Singleton<GameManager>.Instance.juggler.remove(ExplodeAnim);
                ExplodeAnim = null;
            });
        }
        return ExplodeAnim;
    }

    /// <summary>
    /// After 2 s, sets the start cell to (0,2), queues six targets and starts the chain, which then
    /// runs one link after another.
    /// </summary>
    public void TestLineBooster()
    {
        Singleton<GameManager>.Instance.juggler.delayCall(delegate
        {
            board = Singleton<GameManager>.Instance.board;
            current = board.getObjectGridElement(0, 2);
            destroyedGems.Enqueue(board.getObjectGridElement(4, 4));
            destroyedGems.Enqueue(board.getObjectGridElement(8, 4));
            destroyedGems.Enqueue(board.getObjectGridElement(1, 1));
            destroyedGems.Enqueue(board.getObjectGridElement(1, 2));
            destroyedGems.Enqueue(board.getObjectGridElement(1, 6));
            destroyedGems.Enqueue(board.getObjectGridElement(2, 5));
            createLightningPath();
        }, 2f);
    }

    /// <summary>
    /// Draws one link from current to the next queued cell, then makes that cell current. Example:
    /// a distance of 3 grid sizes gives steps 3 and points at t = 1/3, 2/3 and the target. The
    /// segments from→p0, p0→p1 and p1→target are handed to the juggler 0, 0.2 and 0.4 s after this
    /// call.
    /// </summary>
    public void createLightningPath()
    {
        if (destroyedGems.Count <= 0)
        {
            return;
        }

        List<Vector3> points = new List<Vector3>();

        var gem = destroyedGems.Dequeue();
        // The reached cell is shown at double scale.
        gem.transform.localScale = new Vector3(2f, 2f, 2f);
        
        var from = current.transform.localPosition;
        var to = gem.transform.localPosition;
        float distance = Vector3.Distance(from, to);
        int steps = Mathf.CeilToInt(distance / Const.GridSize);
        // Unlike GetPath, the start point is left out. Each segment is drawn from the previous
        // point (from) toward the next entry.
        if (steps>1)
        {
            float stepSize = 1f / steps;
            float t = stepSize;
            for (int i = 0; i < steps - 1; i++)
            {
                Vector3 interpolatedPosition = Vector3.Lerp(from, to, t);
                points.Add(interpolatedPosition);
                t += stepSize;
            }
        }
        points.Add(to);
        
        for (int i = 0; i < points.Count; i++)
        {
            // The segment's up axis points from its end back toward its start.
            var direction = from - points[i];
            // Spawned at the segment start, under the board's effect container.
            var ExplodeAnim = board.factory.CreateAnimation<MovieClip>("Molnyi2", board.EffectContainer.transform, from);
            ExplodeAnim.transform.localScale = new Vector3(1, 1, 1);
            ExplodeAnim.transform.up = direction;
            if (ExplodeAnim != null) {
                ExplodeAnim.init(16);
                // The next link starts when the second-to-last segment finishes, not the last one;
                // with a single entry (steps 0 or 1), when that one does.
                if (i == Mathf.Max(points.Count - 2, 0)) {
                    // With 3 points the trigger is i = 1, so the next link can begin while the
                    // last segment, handed to the juggler 0.2 s later, is still playing.
                    ExplodeAnim.eventDispatcher.addEventListener("Complete", delegate(GameEvent Ev)
                    {
                        Destroy(ExplodeAnim.gameObject);
                        Singleton<GameManager>.Instance.juggler.remove(ExplodeAnim);
                        ExplodeAnim = null;
                        createLightningPath();
                    });
                } else {
                    ExplodeAnim.eventDispatcher.addEventListener("Complete", delegate(GameEvent Ev)
                    {
                        Destroy(ExplodeAnim.gameObject);
                        Singleton<GameManager>.Instance.juggler.remove(ExplodeAnim);
                        ExplodeAnim = null;
                    });
                }
                Singleton<GameManager>.Instance.juggler.delayCall(delegate
                {
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }, (0.2f *i));
            }
            // Each segment starts where the previous one ended.
            from = points[i];
        }

        // The next link reads current when it runs, so it begins at this gem.
        current = gem;
    }

    /// <summary>
    /// Returns the plane distance between (x1, y1) and (x2, y2).
    /// </summary>
    private float getDistance(float x1, float y1, float x2, float y2)
    {
        return Mathf.Sqrt(Mathf.Pow(x2 - x1, 2) + Mathf.Pow(y2 - y1, 2));
    }
}
