using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Levels laid out cell by cell, played on the InGame scene as the game builds it.</summary>
public abstract class BoardTest : GameTest
{
    static readonly Dictionary<char, string> Colors = new Dictionary<char, string>
    { { 'R', "Red" }, { 'B', "Blue" }, { 'G', "Green" }, { 'Y', "Yellow" }, { 'P', "Purple" }, { 'O', "Orange" }, { 'A', "Gray" } };

    protected Board Board;
    protected GameManager Game;

    /// <summary>
    /// Level 6 of episode 1 replaced by a 6x6 board: each letter is a gem of that colour, '#' a
    /// one-hit stone, '.' a gem of a random colour; <paramref name="pieces"/> puts other pieces ("type:data")
    /// by cell index, <paramref name="lianas"/> vines over cells, <paramref name="layers"/> layers under cells ("type:data").
    /// </summary>
    protected Board Level(string[] rows, int moves = 20, List<MissionLevel> missions = null, Dictionary<int, string> pieces = null, GameMode mode = GameMode.Casual, int[] lianas = null, System.Action<UserData> user = null, int[] spawn = null, Dictionary<int, string> layers = null)
    {
        Game = MenuWithProfile();
        Game.changeGameMode(mode);
        user?.Invoke(Game.User);
        Game.levelManager.CheckNewEpisode(1);
        var level = Game.levelManager.GetLevel(6);
        level.grid.Clear();
        for (int i = 0; i < 6; i++)
            for (int j = 0; j < 6; j++)
            {
                char c = rows[i][j];
                string type = c == '#' ? "StaticBlocker" : "Gem", data = null;
                if (pieces != null && pieces.TryGetValue(i * 6 + j, out var piece)) { type = piece.Split(':')[0]; data = piece.Contains(":") ? piece.Split(':')[1] : null; }
                level.grid["" + (i * 6 + j)] = new Grid(i, j, new Elem { type = type, data = data, color = Colors.TryGetValue(c, out var col) ? col : null }, 0, lianas != null && lianas.Contains(i * 6 + j));
            }
        level.Layers.Clear();
        if (layers != null) level.Layers["1"] = layers.ToDictionary(p => "" + p.Key, p => new Elem { name = p.Value.Split(':')[0], data = p.Value.Split(':')[1] });
        level.SettingObject.Clear();
        level.chanceDrop.Clear();
        level.collector.Clear();
        level.spawnPoint = (spawn ?? Enumerable.Range(0, 6).ToArray()).ToList();
        level.limit = new LimitLevel { type = "moves", value = moves };
        level._Mission = missions ?? new List<MissionLevel> { new MissionLevel { Type = "Gem", Color = "Orange", Count = 99 } };
        Game.gameCache.episode = 1;
        Game.gameCache.level = 6;
        Game.gameCache.type = "standart";
        Engine.LoadScene("InGame");
        Engine.RunSeconds(4);
        Board = Object.FindObjectOfType<Board>();
        return Board;
    }

    protected BaseGemObject At(int row, int col) => Board.getObject(row, col);

    protected void Swap(int row, int col, int row2, int col2)
    {
        Program.Drag(At(row, col).gameObject, (col2 - col) * 100, (row - row2) * 100);
        Engine.RunSeconds(3);
    }

    protected void Tap(int row, int col) => Program.Click(At(row, col).gameObject);

    protected int Count(string type) => Enumerable.Range(0, 36).Count(k => At(k / 6, k % 6)?.Type == type);

    protected bool Full() => Enumerable.Range(0, 36).All(k => At(k / 6, k % 6) != null);
}
