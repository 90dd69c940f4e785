/*
 * Drives the bonus-level panel: it keeps a stack of board snapshots for undo, replays or advances
 * the level, and leaves to the map scene. init must run first. It seeds the stack with the
 * starting board and subscribes createSnapshot to valid-move completion, so each finished move
 * pushes the new state. back pops the current state, restores the board to the one beneath it,
 * then pushes the restored state again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelBonus : MonoBehaviour
{
    public Text clearPOLE;
    private Board board;
    /// <summary>
    /// Blocks a second back call while a restore is still running.
    /// </summary>
    private bool isBack = false;
    public GameObject ButtonNext;
    public Stack<SnapshotData> snapshots;
    public TMP_Text headerText;
    public Text DestroyText;
    public Text AllText;
    public Text TokensText;
    public TMP_Text ReplayText;
    public TMP_Text BackText;
    public TMP_Text SkipText;
    public PanelBonus()
    {
    }

    public void init(Board _board)
    {
        board = _board;
        isBack = false;
        snapshots = new Stack<SnapshotData>();
        snapshots.Push(new SnapshotData(board));
        board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, createSnapshot);
        
        ButtonNext.SetActive(false);

        // translations:
        LocalizationManager localization = Singleton<GameManager>.Instance.localization;
        headerText.text = localization.getText("BonusLevel");
        DestroyText.text = localization.getText("BonusTask1");
        AllText.text = localization.getText("BonusTask2");
        TokensText.text = localization.getText("BonusTask3");
        ReplayText.text = localization.getText("Replay");
        BackText.text = localization.getText("MapBack");
        SkipText.text = localization.getText("Skip");
    }

    public void createSnapshot(GameEvent ev)
    {
        snapshots.Push(new SnapshotData(board));
    }

    public void reply()
    {
        // Replay is refused whenever DetrmineBoardState returns true; otherwise the board is reset
        // and re-added to the stage.
        if (board.DetrmineBoardState())
        {
            return;
        }
        
        board.resetBoard();
        board.onAddedToStage();
    }
    public void back()
    {
        if(isBack)
        {
            return;
        }
		// Two entries are needed: the top is the current state and the one below is the target.
		// For example, after the start and one move the stack holds two, and back leaves one, the
		// restored start.
		if (snapshots == null || snapshots.Count < 2) {
			return;
		}
        isBack = true;
        snapshots.Pop();
        SnapshotData snapshot = snapshots.Pop();
        if (snapshot != null)
        {
            // Cells are compared by type and color. Only differing cells are replaced, empty cells
            // get a new object, and cells not in the snapshot stay as they are.
            foreach (GameObjectFactoryData data in snapshot.snapshot)
            {

                var o = board.getObject(data.row, data.col);
                if (o != null)
                {
                    if (o.Type != data.type || o.color != data.color)
                    {
                        var obj = board.SelectBaseGem(data);
                        board.ObjectReplacement(o, obj);
                    }
                }
                else
                {
                    var obj = board.SelectBaseGem(data);
                    board.AddToGemArray(obj);
                }
            }
            // Neighbor links are rebuilt once, after every replacement, so they see the final
            // layout.
            board.UpdateNeighbor();
            snapshots.Push(new SnapshotData(board));
        }
        isBack = false;
    }
    public void nextLevel()
    {
        board.NextQueueBonusLevel();
        board.onAddedToStage();
    }
    public void skip()
    {
        board.dispose();
        // The board is disposed before the scene load starts.
        board.popUpManager.LoadScene("GameRoom", true);
    }
}
