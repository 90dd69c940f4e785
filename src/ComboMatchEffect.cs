/*
 * Builds the lightning visuals and the destruction for line-clearing specials. ColDestruction,
 * RowDestruction and TDestruction each collect grid elements in some directions from a gem through
 * the Get* scans. For each direction with hits, comboEffectLine draws a chain of lightning clips
 * from the gem to the farthest hit, and each hit that still has a baseObject gets a delayed
 * Destructor call. comboEffectLine splits the segment into points with GetPath and reveals one
 * clip per point on a timer. RemoveAllMovieClips then sets every clip to remove and destroy itself
 * on completion. The source gem itself is not destroyed here.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ComboMatchEffect
{
    /// <summary>
    /// Seconds between revealing successive lightning clips along one path: clip i appears after i
    /// × 0.15 s, so a five-point path finishes revealing at 0.6 s.
    /// </summary>
    public static float DELAY_NEXT_LIGHTNING = 0.15f;
    /// <summary>
    /// Delay passed to Destructor for every element a line hits, the same at any distance.
    /// </summary>
    public static float DELAY_DESTRUCTION_GEM = 0.15f;
    /// <summary>
    /// Frame rate handed to init on each lightning clip.
    /// </summary>
    public static int COUNT_FPS_LIGHTNING = 20;

    /// <summary>
    /// Clears the gem's column. The upward scan comes first, with its line at 90 degrees, then the
    /// downward scan at 270. The clips from both go to RemoveAllMovieClips at the end.
    /// </summary>
    public static void ColDestruction(BaseGemObject gameObject)
    {
        List<MovieClipLoop> movies = new List<MovieClipLoop>();
        Board board = gameObject._board;
        int col = gameObject.col;
        int row = gameObject.row;
        string color = gameObject.color;
        var startPos = gameObject.transform.localPosition;
        var upper = GetUpper(board, row, col);
        GridElement firstEnd = null;
        // Scans list cells from nearest to farthest, so the last entry is the far end of the line;
        // an empty scan leaves this null and skips the direction entirely.
        if (upper.Count > 0) firstEnd = upper[upper.Count - 1];
        if (firstEnd)
        {
            Vector3 end = firstEnd.transform.localPosition;
            comboEffectLine(startPos, end, 90, movies, color);
            foreach (var element in upper)
            {
                if (element && element.baseObject)
                {
                    element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                }
            }
        }

        var bottom = GetBottom(board, row, col);
        GridElement secondEnd = null;
        if (bottom.Count > 0) secondEnd = bottom[bottom.Count - 1];
        if (secondEnd)
        {
            Vector3 end = secondEnd.transform.localPosition;
            comboEffectLine(startPos, end, 270, movies, color);
            foreach (var element in bottom)
            {
                if (element && element.baseObject)
                {
                    element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                }
            }
        }

        RemoveAllMovieClips(movies);
    }

    /// <summary>
    /// Clears the gem's row the same way ColDestruction clears a column, with the left side drawn
    /// at 180 degrees and the right side at 0.
    /// </summary>
    public static void RowDestruction(BaseGemObject gameObject)
    {
        List<MovieClipLoop> movies = new List<MovieClipLoop>();
        Board board = gameObject._board;
        int row = gameObject.row;
        int col = gameObject.col;
        string color = gameObject.color;
        
        var startPos = gameObject.transform.localPosition;
        var left = GetLeft(board, row, col);
        GridElement firstEnd = null;
        if (left.Count > 0) firstEnd = left[left.Count - 1];
        if (firstEnd)
        {
            Vector3 end = firstEnd.transform.localPosition;
            comboEffectLine(startPos, end, 180, movies, color);
            foreach (var element in left)
            {
                if (element && element.baseObject)
                {
                    element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                }
            }
        }

        var right = GetRight(board, row, col);
        GridElement secondEnd = null;
        if (right.Count > 0) secondEnd = right[right.Count - 1];
        if (secondEnd)
        {
            Vector3 end = secondEnd.transform.localPosition;
            comboEffectLine(startPos, end, 0, movies, color);

            foreach (var element in right)
            {
                if (element && element.baseObject)
                {
                    element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                }
            }
        }

        RemoveAllMovieClips(movies);
    }

    /// <summary>
    /// Clears the four diagonals from the gem, drawn at 135, 45, 225 and 315 degrees. Each
    /// direction sits in its own block, so the local end can be declared again.
    /// </summary>
    public static void TDestruction(BaseGemObject gameObject)
    {
        List<MovieClipLoop> movies = new List<MovieClipLoop>();

        Board board = gameObject._board;
        int row = gameObject.row;
        int col = gameObject.col;
        string color = gameObject.color;
        var startPos = gameObject.transform.localPosition;
        {
            var upperLeft = GetUpperLeftDiagonal(board, row, col);
            GridElement end = null;
            if (upperLeft.Count > 0) end = upperLeft[upperLeft.Count - 1];
            if (end)
            {
                Vector3 first = end.transform.localPosition;
                comboEffectLine(startPos, first, 135, movies, color);

                foreach (var element in upperLeft)
                {
                    if (element && element.baseObject)
                    {
                        element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                    }
                }
            }
        }

        {
            var upperRight = GetUpperRightDiagonal(board, row, col);
            GridElement end = null;
            if (upperRight.Count > 0) end = upperRight[upperRight.Count - 1];
            if (end)
            {
                var first = end.transform.localPosition;
                comboEffectLine(startPos, first, 45, movies, color);
                foreach (var element in upperRight)
                {
                    if (element && element.baseObject)
                    {
                        element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                    }
                }
            }
        }

        {
            var bottomLeft = GetBottomLeftDiagonal(board, row, col);
            GridElement end = null;
            if (bottomLeft.Count > 0) end = bottomLeft[bottomLeft.Count - 1];
            if (end)
            {
                Vector3 first = end.transform.localPosition;
                comboEffectLine(startPos, first, 225, movies, color);
                foreach (var element in bottomLeft)
                {
                    if (element && element.baseObject)
                    {
                        element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                    }
                }
            }
        }

        {
            var bottomRight = GetBottomRightDiagonal(board, row, col);
            GridElement end = null;
            if (bottomRight.Count > 0) end = bottomRight[bottomRight.Count - 1];
            if (end)
            {
                var first = end.transform.localPosition;
                comboEffectLine(startPos, first, 315, movies, color);
                foreach (var element in bottomRight)
                {
                    if (element && element.baseObject)
                    {
                        element.Destructor(ComboMatchEffect.DELAY_DESTRUCTION_GEM);
                    }
                }
            }
        }

        RemoveAllMovieClips(movies);
    }

    /// <summary>
    /// Walks up and right from the diagonal neighbour of (_row, _col) until it passes row 0 or the
    /// last column, collecting each non-null element whose object is not immortal. Empty and
    /// immortal cells are skipped without stopping the walk, so the line passes over them. For
    /// example, from (3,1) on a 5-wide board it visits (2,2), (1,3) and (0,4).
    /// </summary>
    public static List<GridElement> GetUpperRightDiagonal(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        int row = _row - 1;
        int col = _col + 1;
        while (row >= 0 && col < board.Width)
        {
            GridElement gridElement = board.getObjectGridElement(row, col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }

            row--;
            col++;
        }

        return list;
    }

    /// <summary>
    /// Same walk toward row 0 and column 0; from (2,3) it visits (1,2) and (0,1).
    /// </summary>
    public static List<GridElement> GetUpperLeftDiagonal(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        int row = _row - 1;
        int col = _col - 1;
        while (row >= 0 && col >= 0)
        {
            GridElement gridElement = board.getObjectGridElement(row, col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }

            row--;
            col--;
        }

        return list;
    }

    /// <summary>
    /// Same walk toward the last row and column 0.
    /// </summary>
    public static List<GridElement> GetBottomLeftDiagonal(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        int row = _row + 1;
        int col = _col - 1;
        while (row < board.Height && col >= 0)
        {
            GridElement gridElement = board.getObjectGridElement(row, col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }

            row++;
            col--;
        }

        return list;
    }

    /// <summary>
    /// Same walk toward the last row and last column, with the column bound read from the level's
    /// Width.
    /// </summary>
    public static List<GridElement> GetBottomRightDiagonal(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        int row = _row + 1;
        int col = _col + 1;
        while (row < board.Height && col < board.CurrentLevel.Width)
        {
            GridElement gridElement = board.getObjectGridElement(row, col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }

            row++;
            col++;
        }

        return list;
    }

    /// <summary>
    /// Collects elements left of the gem from the nearest column down to column 0, skipping null
    /// and immortal cells, so the last entry is the one nearest column 0.
    /// </summary>
    public static List<GridElement> GetLeft(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        for (int i = _col - 1; i >= 0; i--)
        {
            GridElement gridElement = board.getObjectGridElement(_row, i);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }
        }

        return list;
    }

    /// <summary>
    /// Mirror of GetLeft, running from the nearest column up to board.Width - 1.
    /// </summary>
    public static List<GridElement> GetRight(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        for (int i = _col + 1; i < board.Width; i++)
        {
            GridElement gridElement = board.getObjectGridElement(_row, i);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }
        }

        return list;
    }

    /// <summary>
    /// Collects elements above the gem from row - 1 up to row 0, with the same skipping rules.
    /// </summary>
    public static List<GridElement> GetUpper(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        for (int i = _row - 1; i >= 0; i--)
        {
            GridElement gridElement = board.getObjectGridElement(i, _col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }
        }

        return list;
    }

    /// <summary>
    /// Collects elements below the gem from row + 1 to the last row.
    /// </summary>
    public static List<GridElement> GetBottom(Board board, int _row, int _col)
    {
        List<GridElement> list = new List<GridElement>();
        for (int i = _row + 1; i < board.Height; i++)
        {
            GridElement gridElement = board.getObjectGridElement(i, _col);
            if (gridElement != null && !gridElement.baseObject.isImmortal)
            {
                list.Add(gridElement);
            }
        }

        return list;
    }

    /// <summary>
    /// Creates one lightning clip per path point at once and adds it to movies. Each clip is
    /// attached to the board's front effects and to the juggler only after DELAY_NEXT_LIGHTNING × i
    /// seconds, so the line grows outward from start. All clips share the same rotation.
    /// </summary>
    public static void comboEffectLine(Vector3 start, Vector3 end, int rotation,
        List<MovieClipLoop> movies, string color)
    {
        var board = Singleton<GameManager>.Instance.board;
        var path = GetPath(start, end);
        for (int i = 0; i < path.Count; i++)
        {
            var ExplodeAnim = createLightingPrefab(board, path[i],  color, rotation);
            movies.Add(ExplodeAnim);
            // ExplodeAnim is declared inside the loop body, so each pass captures its own variable
            // and each delayed call shows its own clip.
            DOVirtual.DelayedCall(ComboMatchEffect.DELAY_NEXT_LIGHTNING * i,
                () =>
                {
                    board.addEffectFront(ExplodeAnim.gameObject);
                    Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
                }
            );

        }
    }
    /// <summary>
    /// Splits the segment into evenly spaced points about one grid cell apart, always including
    /// both ends. With a distance of 3.5 cells, count is 4 and step is 0.25, giving points at 0,
    /// 0.25, 0.5, 0.75 and 1 of the way. A distance of one cell or less, zero included, gives just
    /// the two ends.
    /// </summary>
    public static List<Vector3> GetPath(Vector3 current, Vector3 next)
    {
        List<Vector3> listPosition = new List<Vector3>();
        // ReSharper disable once PossibleLossOfFraction
        float distance = Vector3.Distance(current, next);
        int count = Mathf.CeilToInt(distance / Const.GridSize);
        listPosition.Add(current);
        if (count > 1)
        {
            float step = 1f / count;
            float percent = step;
            for (int i = 0; i < count - 1; i++)
            {
                Vector3 position = Vector3.Lerp(current, next, percent);
                listPosition.Add(position);
                percent += step;
            }
        }

        listPosition.Add(next);
        return listPosition;
    }

    /// <summary>
    /// Gives each clip a COMPLETE handler that clears its own listeners, takes the clip out of the
    /// juggler and destroys its GameObject. Looping is turned off only after the handler is
    /// attached.
    /// </summary>
    public static void RemoveAllMovieClips(List<MovieClipLoop> movieClips)
    {
        foreach (MovieClipLoop movie in movieClips)
        {
            movie.eventDispatcher.addEventListener(MovieClipLoop.COMPLETE, Ev =>
            {
                movie.eventDispatcher.removeEventListeners(MovieClipLoop.COMPLETE);
                Singleton<GameManager>.Instance.juggler.remove(movie);
                Object.Destroy(movie.gameObject);
            });
            movie.Loop = false;
        }
    }
    
    /// <summary>
    /// Builds one lightning clip at position. It picks a random variant from 1 to 5, since
    /// Random.Range's int upper bound is exclusive, loads the frames from the "Line" atlas and sets
    /// the loop frames to 3 through 11 before init. For "Red" and variant 2, the sheet name is
    /// "LineRed2" and the frame prefix is "T3_2_".
    /// </summary>
    public static MovieClipLoop createLightingPrefab(Board board, Vector3 position, string color, int angle = 0)
    {
        board.spriteCollection.checkAtlas("Line", "Materials/Line");
        int type = UnityEngine.Random.Range(1, 6);
        MovieClipLoop prefab = board.factory
            .CreateAnimation<MovieClipLoop>("MovieClipLoopLine", null, position);

        var sprites = board.spriteCollection.getSpritePrefix("Line", "Line" + color + type,
            "T" + getTypeColor(color) + "_" + type + "_", 35, 22, 5);
        prefab.setTextures(sprites);
        prefab.SetFirstFrame();
        prefab.isSetNativeSize = true;
        prefab.startLoopFrame = 3;
        prefab.endloopFrame = 11;
        if (prefab)
        {
            prefab.init(COUNT_FPS_LIGHTNING);
            // A negative angle leaves the rotation as created; the callers in this class pass 0 to
            // 315.
            if (angle >= 0)
            {
                prefab.transform.rotation = Quaternion.Euler(0, 0, angle);
            }
        }

        return prefab;
    }
    
    /// <summary>
    /// Maps a color name to the number used in the lightning frame prefix; any other name, null
    /// included, falls back to 2, the same as "Blue".
    /// </summary>
    public static int getTypeColor(string color)
    {
        switch (color)
        {
            case "Red":
                return 3;
            case "Blue":
                return 2;
            case "Orange":
                return 6;
            case "Gray":
                return 7;
            case "Purple":
                return 4;
            case "Yellow":
                return 1;
            case "Green":
                return 5;
        }

        return 2;
    }
}
