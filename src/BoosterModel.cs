/*
 * Holds the animated booster model: it triggers the attack animation, switches level-specific
 * parts on or off, and hands out random spawn points for effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoosterModel : MonoBehaviour
{
    public Animator animator;
    public Transform point;
    public List<GameObject> level1;
    public List<GameObject> level2;
    public List<GameObject> level3;

    public void Attack()
    {
        animator.SetTrigger("Attack");
    }

    public void init(int level)
    {
        // Level 1 hides the level 2 and 3 parts, level 2 shows only the level 2 parts, and level 3
        // shows both; any other value changes nothing.
        if (level == 1)
        {
            Level2(false);
            Level3(false);
        }
        else if (level == 2)
        {
            Level2(true);
            Level3(false);
        }
        else if (level == 3)
        {
            Level2(true);
            Level3(true);
        }
    }

    public void Level2(bool value)
    {
        foreach (var item in level2)
        {
            item.SetActive(value);
        }
    }

    public void Level3(bool value)
    {
        foreach (var item in level3)
        {
            item.SetActive(value);
        }
    }

    public Transform[] points;

    public Transform getRandonPoint()
    {
        return ObjectUtil.RandomSelect(points);
    }
}
