/*
 * Moves gems down the board and fills it from the top or from spawner cells. affectAbove orders
 * every cell by altitude and asks determinePathFall for each movable gem's route, which
 * MotionObject hands to the gem's drop animation while moving the gem in the grid. addNewGem keeps
 * computing routes from each spawn point and creates one new gem per route until none is left.
 * AltitudeLocator supplies altitudes on boards with portals, and a per-object record of visited
 * cells stops endless portal loops until the board reports a completed valid move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class DropManager
{
    private Board _board;
    private GridElement[,] gemArray;
    /// <summary>
    /// Built on the first spawn and then reused for the lifetime of this manager; keys are entry
    /// instances and values are their weights.
    /// </summary>
    private Dictionary<ChanceDropObject, float> spawnTable;

    /// <summary>
    /// For each moving object, the grid indices it has reached while portals are in play; kept
    /// across fall searches until onMovePostComplete replaces it.
    /// </summary>
    private Dictionary<BaseGemObject, Dictionary<int, int>> _objectTracker = new Dictionary<BaseGemObject, Dictionary<int, int>>();

    public DropManager(Board board)
    {
        _board = board;
        // dispose removes this subscription.
        _board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onMovePostComplete);
    }

    /// <summary>
    /// Returns whether at least one gem was created; mode and index 0 are passed to every route
    /// search.
    /// </summary>
    public bool addNewGem(int mode)
    {
        // Bonus levels never receive new gems here.
        if (_board.LevelType == BaseLevel.TYPE_BONUS)
        {
            return false;
        }

        List<PathFallPoint> path;
        int col = 0;
        int row = 0;
        bool added = false;
        PathFallPoint lastPoint;
        BaseGemObject newObject;
        int indexLine = 0;
        var spawnPoints = getSpawnPoints();
        bool hasSpawnPoint = _board.spawnerPoint.Count > 0;
        bool hasCollector = _board.collector.Count > 0;
        bool hasPortal = Portal.hasPortals(_board);
        // One claim array is shared by all spawn points, but because every search here passes
        // index 0, its claim check never rejects a route.
        var indexGameObjects = new int[_board.Width * _board.Height];
        foreach (var spawn in spawnPoints)
        {
            col = spawn.spawnX;
            // The search starts one row above the spawn cell because determinePathFall steps down
            // before testing; with default spawn points at row 0 this start row is -1.
            row = spawn.spawnY - 1;
            indexLine = 0;
            // The object at the start cell is captured here and put back into the grid after this
            // spawn point is finished.
            BaseGemObject _oldObject = _board.getObject(row, col);
            while (true)
            {
                // No route means this spawn column cannot take another gem, which ends the loop
                // for this spawn point.
                path = determinePathFall(row, col, mode, 0, indexGameObjects, hasPortal, hasSpawnPoint, hasCollector);
                if (path == null)
                {
                    break;
                }

                lastPoint = path[path.Count - 1];
                // A temporary gem fills the route's end so the second search sees that cell taken;
                // if a route still exists, more gems will follow, so only the last gem of a column
                // is offered to spawnOtherObject.
                BaseGemObject testObject = spawnTestObject(lastPoint.x, lastPoint.y);
                _board.gemArray[lastPoint.x, lastPoint.y].baseObject = testObject;
                if (determinePathFall(row, col, mode, 0, indexGameObjects, hasPortal, hasSpawnPoint, hasCollector) != null)
                {
                    newObject = spawnNormalObject(row + 1, col);
                }
                else
                {
                    newObject = spawnOtherObject(row + 1, col);
                }

                // Only the test gem's GameObject is destroyed; its grid slot is taken by newObject
                // when MotionObject places it at the same end cell.
                UnityEngine.Object.Destroy(testObject.gameObject);
                Vector3 position = newObject.transform.localPosition;
                // Each further gem starts one more grid step up, so the gem with indexLine 2 is
                // raised by 3 * GridSize * scale above its spawn cell.
                position.y += Const.GridSize * Const.scale * (indexLine + 1);
                newObject.transform.localPosition = position;
                newObject.gameObject.SetActive(false);
                _board.AddToGemArray(newObject);
                MotionObject(newObject, path, spawn.spawnY);
                added = true;
                indexLine++;
            }

            _board.AddToGemArray(_oldObject);
        }

        return added;
    }

    private BaseGemObject spawnTestObject(int x, int y)
    {
        GameObjectFactoryData factoryData = new GameObjectFactoryData(x, y, "Gem", null);
        return _board.SelectBaseGem(factoryData);
    }

    /// <summary>
    /// Mode 1 runs a single pass of straight falls from the lowest cell upward; any other mode
    /// repeats passes with diagonal slides until a pass moves nothing. Returns whether anything
    /// moved.
    /// </summary>
    public bool affectAbove(int mode)
    {
        bool moved = false;
        bool hasSpawnPoint = _board.spawnerPoint.Count > 0;
        bool hasCollector = _board.collector.Count > 0;
        bool hasPortal = Portal.hasPortals(_board);
        var index = 0;
        // Claims live across every pass of this call; each gem's claim number is its index in the
        // sorted list.
        int[] indexGameObjects = new int[_board.Width * _board.Height];
        var positions = getPositionsWithAltitude();
        AltitudePosition position;
        switch (mode)
        {
            case 1:
                // Ascending altitude handles the lowest cells first, so gems below have already
                // moved when a gem above is routed.
                positions.Sort((a, b) => a.altitude.CompareTo(b.altitude));
                index = 0;
                while (index < positions.Count)
                {
                    position = positions[index];
                    moved = dropObject(position.row, position.col, mode, index, indexGameObjects, hasPortal, hasSpawnPoint, hasCollector) || moved;
                    index++;
                }

                return moved;
            default:
                var dropped = true;
                do
                {
                    // Rebuilt each pass; a marked cell's gem waits for the next pass.
                    var blocked = new int[_board.Width * _board.Height];
                    dropped = false;
                    foreach (AltitudePosition pos in positions)
                    {
                        // A cell with nothing directly below gains one point per pass, which moves
                        // it ahead of same-altitude cells in the descending order; the gain
                        // carries into later passes.
                        if (_board.getObject(pos.row + 1, pos.col) == null)
                        {
                            pos.altitude++;
                        }
                    }

                    positions.Sort((a, b) => b.altitude.CompareTo(a.altitude));
                    index = 0;
                    while (index < positions.Count)
                    {
                        position = positions[index];
                        if (blocked[position.row * _board.Width + position.col] == 0)
                        {
                            var fell = dropObject(position.row, position.col, mode, index, indexGameObjects, hasPortal, hasSpawnPoint, hasCollector);
                            dropped = fell || dropped;
                            moved = dropped || moved;
                            // After a gem falls, the unbroken run of movable gems below its old
                            // cell is skipped for the rest of this pass and reconsidered in the
                            // next one.
                            if (fell)
                            {
                                var belowRow = position.row + 1;
                                while (belowRow < _board.CurrentLevel.GetGridHeigth())
                                {
                                    var below = _board.getObject(belowRow, position.col);
                                    if (below && below.canMove)
                                    {
                                        blocked[belowRow * _board.Width + position.col] = 1;
                                        belowRow++;
                                        continue;
                                    }

                                    break;
                                }
                            }
                        }

                        index++;
                    }
                } while (dropped);

                return moved;
        }
    }

    /// <summary>
    /// Spawns a DropElement only on drop-down levels when the drop-down manager asks for one at
    /// this cell; otherwise a weighted normal object.
    /// </summary>
    private BaseGemObject spawnOtherObject(int row, int col)
    {
        BaseGemObject spawned = null;
        if (_board._dropDownManager != null && _board._dropDownManager.isDropDownLevel &&
            _board._dropDownManager.DoWeNeedDropElement(row, col))
        {
            GameObjectFactoryData factoryData = new GameObjectFactoryData(row, col, "DropElement", null);
            spawned = _board.SelectBaseGem(factoryData);
            (spawned as DropElement).id = _board._dropDownManager.FindId();
        }
        else
        {
            spawned = spawnNormalObject(row, col);
        }

        return spawned;
    }

    private BaseGemObject spawnNormalObject(int row, int col)
    {
        GameObjectFactoryData factoryData = new GameObjectFactoryData(row, col);
        
        // The chosen entry's non-empty fields override the factory data; empty ones keep what the
        // two-argument GameObjectFactoryData constructor set, so the built-in Gem entry changes
        // only the type.
        var chance = ObjectUtil.rouletteSelect(createSpawnTableObject());

        if (!string.IsNullOrEmpty(chance.type))
        {
            factoryData.type = chance.type;
        }

        if (!string.IsNullOrEmpty(chance.color))
        {
            factoryData.color = chance.color;
        }

        if (!string.IsNullOrEmpty(chance.data))
        {
            factoryData.data = chance.data;
        }

        return _board.SelectBaseGem(factoryData);
    }

    private Dictionary<ChanceDropObject, float> createSpawnTableObject()
    {
        if (spawnTable == null)
        {
            var totalWeight = 0f;
            spawnTable = new Dictionary<ChanceDropObject, float>();
            var chanceDrop = _board.CurrentLevel.chanceDrop;
            foreach (var entry in chanceDrop)
            {
                totalWeight += entry.Value.weight;
                spawnTable[entry.Value] = entry.Value.weight;
            }

            ChanceDropObject _normal = new ChanceDropObject();
            _normal.type = "Gem";
            // The plain Gem entry takes the remaining probability: weights 0.1 and 0.25 leave it
            // 0.65, and a total of 1 or more leaves it 0.
            spawnTable[_normal] = Mathf.Max(0f, 1f - totalWeight);
        }

        return spawnTable;
    }

    /// <summary>
    /// Only a non-null object whose canMove is set can fall; returns true when it was given a
    /// route.
    /// </summary>
    private bool dropObject(int row, int col, int mode, int index, int[] indexGameObjects, bool hasPortal,
        bool hasSpawnPoint, bool hasCollector)
    {
        bool dropped = false;
        BaseGemObject gem = _board.getObject(row, col);
        if (gem != null && gem.canMove)
        {
            var path = determinePathFall(row, col, mode, index, indexGameObjects, hasPortal, hasSpawnPoint, hasCollector);
            if (path != null)
            {
                if (gem.col == 9)
                {
                    Debug.Log("das");
                }

                MotionObject(gem, path);
                dropped = true;
            }
        }

        return dropped;
    }

    private bool checkOnEmpty(int row, int col)
    {
        // True when the cell holds an object of the NULL type.
        BaseGemObject gem = _board.getObject(row, col);
        return _board.isTypeOf(gem, BaseGemObjectType.NULL);
    }

    /**
		 * The check on null of dropObject can be empty and things in the board.
		 */
    private bool checkOnNull(int row, int col)
    {
        // Rows past the bottom are not checked here; callers keep row below the grid height before
        // calling.
        var inBounds = col >= 0 && col < _board.Width && !(row < 0);
        BaseGemObject gem = _board.getObject(row, col);
        return inBounds && gem == null;
    }

    /// <summary>
    /// With spawner points, true only when the cell's object key is a spawner; without them, any
    /// row at or above 0 counts.
    /// </summary>
    private bool isSpawnLocation(int row, int col, bool hasSpawnPoint)
    {
        BaseGemObject gem = null;
        if (hasSpawnPoint)
        {
            gem = _board.getObject(row, col);
            if (gem != null && _board.spawnerPoint.IndexOf(gem.key) != -1)
            {
                return true;
            }

            return false;
        }

        return row <= 0;
    }

    /// <summary>
    /// Counts cells below (row, col) that pass determinePathFall's step test, without shifting
    /// column or following portals, stopping at the first blocked cell. Example: start row -1, rows
    /// 0 to 2 empty, row 3 filled but open below-left, row 4 closed on both sides gives 4.
    /// </summary>
    public int GetCountSpawnCol(int row, int col, int mode, bool hasSpawnPoint = false)
    {
        var count = 0;
        bool stop = false;
        while (row < _board.CurrentLevel.GetGridHeigth())
        {
            row++;
            if (row >= _board.CurrentLevel.GetGridHeigth())
            {
                break;
            }

            // In mode 1 a NULL-type cell is passed over without being counted and without
            // stopping.
            if (checkOnEmpty(row, col) && mode == 1)
            {
            }
            else if (checkOnNull(row, col))
            {
                count++;
            }
            else if (mode != 1 && !isSpawnLocation(row, col, hasSpawnPoint) && !Portal.IsPortalOut(row, col, _board))
            {
                if (checkOnNull(row, col - 1))
                {
                    count++;
                }
                else if (checkOnNull(row, col + 1))
                {
                    count++;
                }
                else
                {
                    stop = true;
                }
            }
            else
            {
                stop = true;
            }

            if (stop)
            {
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Builds the list of turning points a gem at (_row, _col) would pass through, or null when it
    /// cannot move.
    /// </summary>
    public List<PathFallPoint> determinePathFall(int _row, int _col, int mode, int index, int[] IndexGameObjects,
        bool hasPortal, bool hasSpawnPoint, bool hasCollector)
    {
        int col = _col;
        int row = _row;
        var canFall = false;
        var lastDirection = 0;
        var direction = 0;
        var blocked = false;
        var path = new List<PathFallPoint>();
        var checkCollector = hasCollector;
        var checkPortal = hasPortal;
        int portalIn;
        // Keys are row * 1000 + col for cells this single search has entered.
        var visitedPortals = new Dictionary<int, int>();
        float portalInY = 0f;
        while (row < _board.CurrentLevel.GetGridHeigth())
        {
            Vector2 portalOut;
            var gridIndex = _board.CurrentLevel.getIndex(row, col);
            // Reaching a collector cell ends the search, so no route continues past a collector.
            if (checkCollector && _board.collector.IndexOf(gridIndex) != -1)
            {
                break;
            }

            if (checkPortal)
            {
                portalIn = Portal.isPortalIn(row, col, _board);
                // On a portal entrance the search jumps to the exit cell, which is tested next
                // without stepping down; resetting lastDirection makes the exit its own point.
                if (portalIn > 0)
                {
                    // A vertical position derived from the entrance row and the grid constants,
                    // stored as PortalIn on the exit point.
                    portalInY = (row * Const.GridSize * Const.scale + row + 1.5f + (Const.GridSize / 2 * Const.scale)) * -1 + Const.OffsetY;
                    portalOut = Portal.getPortalOutFromIn(portalIn, _board);
                    lastDirection = 0;
                    row = (int)portalOut.x;
                    col = (int)portalOut.y;
                    direction = 4;
                }
                else
                {
                    direction = 1;
                    row++;
                }
            }
            else
            {
                direction = 1;
                row++;
            }

            if (row >= _board.CurrentLevel.GetGridHeigth())
            {
                break;
            }

            canFall = false;
            // In mode 1 a NULL-type cell neither stops the search nor becomes a point: canFall and
            // blocked stay false, so the loop goes on to the next row.
            if (checkOnEmpty(row, col) && mode == 1)
            {
                // Do Nothing
            }
            else if (checkOnNull(row, col))
            {
                canFall = true;
            }
            else if (mode != 1 && !isSpawnLocation(row, col, hasSpawnPoint) && !Portal.IsPortalOut(row, col, _board) &&
                     !(_board.LevelType == BaseLevel.TYPE_BONUS))
            {
                if (checkOnNull(row, col - 1))
                {
                    col--;
                    direction = 2;
                    canFall = true;
                }
                else if (checkOnNull(row, col + 1))
                {
                    col++;
                    direction = 3;
                    canFall = true;
                }
                else
                {
                    blocked = true;
                }
            }
            else
            {
                blocked = true;
            }

            if (canFall)
            {
                if (col == 9)
                {
                    Debug.Log("dsa");
                }

                // Claim check on cell row * Width + col: a cell already claimed by a smaller
                // nonzero index rejects the whole route, not just this step. Example: gem 3 passes
                // cell 12 and claims it; gem 5 reaching cell 12 gets null, while gem 2 overwrites
                // the claim. Index 0 writes 0, which reads as unclaimed, and any exception here is
                // ignored.
                if (mode != 1)
                {
                    try
                    {
                        var cellIndex = row * _board.Width + col;
                        if (IndexGameObjects[cellIndex] != 0 && IndexGameObjects[cellIndex] < index)
                        {
                            return null;
                        }

                        IndexGameObjects[cellIndex] = index;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Check for infinite Portal
                if (checkPortal)
                {
                    BaseGemObject baseObject = _board.getObject(_row, _col);
                    var portalCellIndex = _board.CurrentLevel.getIndex(row, col);
                    if (visitedPortals.ContainsKey(row * 1000 + col) || isObjectTracked(baseObject, portalCellIndex))
                    {
                        if (path.Count > 0 && path[0].y < _board.Height)
                        {
                            return path;
                        }
                        return null;
                    }
                    else
                    {
                        visitedPortals[row * 1000 + col] = 1;
                        trackObject(baseObject, portalCellIndex);
                    }
                }

                // Steps in the same direction overwrite the last point. Example: falling from
                // (2,3) to (4,3), then left to (5,2), then down to (6,2) gives the points (4,3),
                // (5,2), (6,2).
                if (lastDirection == direction)
                {
                    path[path.Count - 1].x = row;
                    path[path.Count - 1].y = col;
                }
                else
                {
                    var point = new PathFallPoint(row, col, 0f, false);
                    if (direction == 4)
                    {
                        point.PortalOut = true;
                        point.PortalIn = portalInY;
                    }

                    path.Add(point);
                }

                lastDirection = direction;
            }
            else if (blocked)
            {
                break;
            }
        }

        // Points are only written for rows under the grid height, so in effect this returns null
        // exactly when no step was taken.
        if (path.Count > 0 && path[0].x < _board.CurrentLevel.GetGridHeigth())
        {
            return path;
        }

        return null;
    }

    /// <summary>
    /// Starts the gem's drop animation along the route, then clears its old grid cell and re-adds
    /// it at the route's last point.
    /// </summary>
    public void MotionObject(BaseGemObject gem, List<PathFallPoint> path, int spawnRow = 0)
    {
        createAnimationFromPath(gem, path, spawnRow);
        int targetRow = path[path.Count - 1].x;
        int targetCol = path[path.Count - 1].y;
        _board.gemArray[gem.row, gem.col].baseObject = null;
        gem.row = targetRow;
        gem.col = targetCol;
        _board.AddToGemArray(gem);
    }


    public static float getDelay(float units)
    {
        // Example: 5 units give 0.05.
        return 0.01f * units;
    }

    private void createAnimationFromPath(BaseGemObject gem, List<PathFallPoint> path, int spawnRow)
    {
        gem.Drop(path, spawnRow);
    }

    private List<SpawnPoint> getSpawnPoints()
    {
        int colIndex = 0;
        List<SpawnPoint> points = new List<SpawnPoint>();
        if (_board.spawnerPoint.Count == 0)
        {
            colIndex = 0;
            while (colIndex < _board.CurrentLevel.GetGridWidth())
            {
                // SpawnPoint takes the column first and the row second, so every column gets a
                // spawn point on row 0.
                points.Add(new SpawnPoint(colIndex, 0));
                colIndex++;
            }
        }
        else
        {
            foreach (var key in _board.spawnerPoint)
            {
                var rowCol = _board.getRowColByKey(key);
                points.Add(new SpawnPoint(rowCol.col, rowCol.row));
            }
        }

        return points;
    }


    /**
		 * The Function search all cross available in board and sorted with position and altitude.
		 */
    private List<AltitudePosition> getPositionsWithAltitude()
    {
        int rowIndex = 0;
        int colIndex = 0;
        AltitudeLocator locator = null;
        List<AltitudePosition> positions = new List<AltitudePosition>();
        if (Portal.hasPortals(_board))
        {
            locator = new AltitudeLocator(_board);
            positions = locator.getPositionsByAltitude();
        }
        else
        {
            rowIndex = _board.Height - 1;
            while (rowIndex >= 0)
            {
                colIndex = 0;
                while (colIndex < _board.Width)
                {
                    positions.Add(new AltitudePosition(_board.Height - rowIndex * 100, rowIndex, colIndex));
                    colIndex++;
                }

                rowIndex--;
            }
        }

        return positions;
    }

    // Track object position path
    private void trackObject(BaseGemObject gem, int index)
    {
        // Null and immovable objects are not recorded.
        if (gem == null || gem.canMove == false)
        {
            return;
        }
        if (!_objectTracker.ContainsKey(gem))
        {
            _objectTracker[gem] = new Dictionary<int, int>();
        }
        _objectTracker[gem][index] = 1;
    }
    
    // Check if object visited this position
    private bool isObjectTracked(BaseGemObject gem, int index)
    {
        if (gem == null)
        {
            return false;
        }
        return _objectTracker.ContainsKey(gem) && 
            _objectTracker[gem].ContainsKey(index);
    }
    
    // Reset tracker when needed
    private void resetObjectTracker()
    {
        _objectTracker = new Dictionary<BaseGemObject, Dictionary<int, int>>();
    }

    // Listen to board events
    private void onMovePostComplete(GameEvent ev)
    {
        // Clears the visited cells of every object, so portal loop detection starts afresh for the
        // falls after a move.
        resetObjectTracker();
    }

    private void onReset()
    {
        resetObjectTracker();
    }

    /// <summary>
    /// Removes the listener added by the constructor.
    /// </summary>
    public void dispose()
    {
        _board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onMovePostComplete);
    }
}

/// <summary>
/// Assigns each cell an altitude on boards with portals by following where a gem there would fall.
/// </summary>
public class AltitudeLocator
{
    private List<AltitudePosition> _positions;

    private Board board;

    public AltitudeLocator(Board board)
    {
        this.board = board;
    }

    /// <summary>
    /// Positions are listed column by column, bottom row first, all starting at altitude 0.
    /// </summary>
    public List<AltitudePosition> getPositionsByAltitude()
    {
        int rowIndex = 0;
        int colIndex = 0;
        _positions = new List<AltitudePosition>();
        colIndex = 0;
        while (colIndex < board.Width)
        {
            rowIndex = board.Height - 1;
            while (rowIndex >= 0)
            {
                _positions.Add(new AltitudePosition(0, rowIndex, colIndex));
                rowIndex--;
            }

            colIndex++;
        }

        locateAltitude();
        // Adding the column breaks ties between equal altitudes: 600 in column 3 becomes 603.
        foreach (var position in _positions)
        {
            position.altitude += position.col;
        }

        return _positions;
    }

    private void locateAltitude()
    {
        foreach (var position in _positions)
        {
            updateAltitude(position);
        }
    }

    private void updateAltitude(AltitudePosition position)
    {
        if (Portal.hasPortals(board))
        {
            updateAltitudeWithPortal(position);
        }
        else
        {
            position.altitude = (board.Height - position.row + 1) * 100;
        }
    }

    /// <summary>
    /// Altitude 0 means not yet computed, since every computed value is at least 200. The next cell
    /// is the portal exit, nothing for a collector, or the cell below; each step up adds 100. With
    /// Height 9, row 8 gets 200, row 7 gets 300, and an entrance whose exit has 500 gets 600.
    /// Returns whether the chain ended on a collector.
    /// </summary>
    private bool updateAltitudeWithPortal(AltitudePosition position)
    {
        var _resultCollect = false;
        AltitudePosition next = null;
        if (position.altitude == 0)
        {
            // Check Portal
            if (Portal.isPortalIn(position.row, position.col, board) != 0)
            {
                next = getPortalOutletPosition(position);
            }
            else if (isCollector(position))
            {
                next = null;
                _resultCollect = true;
            }
            else
            {
                next = findLowerPosition(position);
            }

            if (next != null)
            {
                _resultCollect = updateAltitudeWithPortal(next);
                position.altitude = next.altitude + 100;
            }
            else
            {
                // A chain end such as the bottom row, a collector or a cell above an immovable
                // object gets (Height - row + 1) * 100.
                position.altitude = (board.Height - position.row + 1) * 100;
            }
        }

        return _resultCollect;
    }

    /**
		 * A new candidate for altitude is choosen.
		 */
    private AltitudePosition getPortalOutletPosition(AltitudePosition position)
    {
        var portalIn = Portal.isPortalIn(position.row, position.col, board);
        Vector2 portalOut = Portal.getPortalOutFromIn(portalIn, board);
        foreach (var candidate in _positions)
        {
            if (candidate.row == portalOut.x && candidate.col == portalOut.y)
            {
                return candidate;
            }
        }

        return null;
    }


    private bool isCollector(AltitudePosition position)
    {
        bool hasCollector = board.collector.Count > 0;
        if (hasCollector)
        {
            var index = board.CurrentLevel.getIndex(position.row, position.col);
            if (board.collector.IndexOf(index) != -1)
            {
                return true;
            }
        }

        return false;
    }

    /**
		 * A new candidate for altitude is choosen.
		 */
    private AltitudePosition findLowerPosition(AltitudePosition position)
    {
        var col = position.col;
        var row = position.row + 1;
        foreach (var candidate in _positions)
        {
            if (candidate.row == row && candidate.col == col)
            {
                var piece = board.getObject(row, col);
                if (piece != null && piece.canMove == false)
                {
                    return null;
                }

                return candidate;
            }
        }

        return null;
    }
}

/// <summary>
/// Cell coordinates with a sort key; a larger altitude means the cell sits higher along its fall
/// chain.
/// </summary>
public class AltitudePosition
{
    public int row;
    public int col;
    public int altitude;

    /// <summary>
    /// Set only by the four-argument constructor; false otherwise.
    /// </summary>
    public bool overCollector;

    public AltitudePosition(int _altitude, int _row, int _col)
    {
        altitude = _altitude;
        row = _row;
        col = _col;
    }


    public AltitudePosition(int _altitude, int _row, int _col, bool _overCollector)
    {
        altitude = _altitude;
        row = _row;
        col = _col;
        overCollector = _overCollector;
    }
}
