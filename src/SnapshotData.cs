/*
 * Captures a board as a list of factory records, one per grid cell holding a base object. Each
 * record stores that object's row, column, type and color.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnapshotData
{
    public List<GameObjectFactoryData> snapshot;
    public SnapshotData(Board _board)
    {
        snapshot = new List<GameObjectFactoryData>();
        createSnapshot(_board);
    }

    public void createSnapshot(Board _board)
    {
        GridElement element;
        GridElement[,] grid = _board.gemArray;
        int maxX = grid.GetLength(0);
        int maxY = grid.GetLength(1);
        // The outer loop walks the first dimension and the inner loop the second, which sets the
        // record order. Calling createSnapshot again appends a second copy rather than replacing
        // the first.
        for (int i = 0; i < maxX; i++)
        {
            for (int j = 0; j < maxY; j++)
            {
                element = grid[i, j];
                if (element && element.baseObject != null)
                {
                    GameObjectFactoryData factoryData = new GameObjectFactoryData(element.baseObject.row, element.baseObject.col, element.baseObject.Type, element.baseObject.color);
                    snapshot.Add(factoryData);
                }
                
            }

        }
    }
}
