/*
 * Holds one object's grid row, column, type, color and data; its constructor takes type before
 * color, unlike BaseGemObject.init.
 */
using System;


public class GameObjectFactoryData
{
    public int row;
    public int col;
    public string color;
    public object data;
    public string type;

    public GameObjectFactoryData(int Row, int Col, string Type = null, string Color = null, object Data = null)
    {
        row = Row;
        col = Col;
        type = Type;
        color = Color;
        data = Data;


    }
}
