/*
 * Colour-bomb effect. It gathers every board cell whose gem has MainGem's colour, then orders them
 * by repeatedly taking the nearest remaining cell, starting from SecondaryGem's cell. The order is
 * queued on an ExplodeMatch5 animation attached to SecondaryGem.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ComboMatch5 : ComboMatches
{
    public BaseGemObject current;

    public Queue<GridElement> destroyedGems = new Queue<GridElement>();

    private List<GridElement> to;

    public List<MovieClipLoop> movieClips = new List<MovieClipLoop>();

    public ComboMatch5() : base()
    {
        MatchType = MATCH5;
        ObjectScore = 100;
    }

    public override void ComboEffect()
    {
        var color = MainGem.color;

        // A gem with no colour produces no effect.
        if (color == null)
        {
            return;
        }

        to = new List<GridElement>();

        GridElement gridElement;

        int i, j;
        for (i = 0; i < _board.CurrentLevel.GetGridHeigth(); i++)
        {
            for (j = 0; j < _board.CurrentLevel.GetGridWidth(); j++)
            {

                gridElement = _board.getObjectGridElement(i, j);

                if (gridElement && gridElement.baseObject && gridElement.baseObject.color == color)
                {
                    to.Add(gridElement);
                }
            }
        }

        current = SecondaryGem;

        GridElement last = _board.getObjectGridElement(current.row, current.col);

        // Each pass takes the cell nearest to the last one taken. For example, the chain visits
        // the cell closest to SecondaryGem's cell, then the cell nearest to that one, until every
        // match is queued.
        while (to.Count > 0)
        {
            last = Search(last);
            destroyedGems.Enqueue(last);

            to.Remove(last);
        }
        GameAnimation animation = new GameAnimation();
        animation.type = "ExplodeMatch5";
        animation.data.to = destroyedGems;
        SecondaryGem.AddToQueueAnimation(animation);
    }

    private GridElement Search(GridElement first)
    {
        // Only gaps under 5000 units can be chosen; on a tie the earlier item in the list is kept.
        float distance = 5000f;
        GridElement nearest = null;

        Vector3 firstPos = first.transform.localPosition;

        foreach (var item in this.to)
        {
            Vector3 secondPos = item.transform.localPosition;
            float gap = Vector3.Distance(firstPos, secondPos);
            if (gap < distance)
            {
                distance = gap;
                nearest = item;
            }
        }
        return nearest;
    }
}
