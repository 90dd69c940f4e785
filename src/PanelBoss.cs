/*
 * Shows a boss fight with a life bar, a step counter, goal slots, animation states and a hover
 * tooltip. On boss levels init sets life to the sum of the mission counts, and it creates one goal
 * slot per mission; the one-time parts are skipped on later calls through isInit. There are two
 * damage counters. damage, raised by makeDamage, decides death, while damageProgress, raised by
 * each collectObjectComplete, drives the bar. updateLife refreshes the bar, advances the animation
 * state and plays a hit at most once per delayKick seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class PanelBoss : MonoBehaviour, ICollectObject, IPointerEnterHandler, IPointerExitHandler
{
    public Image lifeBar;
    /// <summary>
    /// Summed once in init; reset does not zero it, and later init calls return before the sum.
    /// </summary>
    public int life;
    public int damage;
    public int damageProgress;
    public Animator bossAnimation;
    public GameObject collectObject;
    public TMP_Text TitleStep;

    Board board;
    public List<GameObject> pointForGoals;
    public GameObject slotPrefab;
    /// <summary>
    /// Minimum seconds between hit sounds and animations; raised to 3.5 once life falls below half,
    /// and reset restores 1.7.
    /// </summary>
    float delayKick = 1.7f;
    float lifePercent;
    string currentState;

    public PharaohModel pharaoh;

    bool isInit;

    float lastKick;
    public PanelToolTip toolTip;
    string toolTipText;
    public void init(Board _board)
    {
        board = _board;

        lastKick = Time.fixedTime;

        if (board.gameMode == GameMode.Relax)
        {
            TitleStep.gameObject.SetActive(false);
        }
        else
        {
            // Called directly once so the step text shows before the first STEP event arrives.
            onStep(null);
            _board.eventDispatcher.addEventListener(BoardEvent.STEP, onStep);
        }

        // The step listener above is added on every init, before this guard; reset removes it so
        // the next init can add it again.
        if (isInit)
        {
            return;
        }

        pharaoh.init();

        if (board.CurrentLevel.type == BaseLevel.TYPE_BOSS)
        {
            List<MissionLevel> targets = board.CurrentLevel._Mission;
            foreach (MissionLevel t in targets)
            {
                life += t.Count;
            }
        }

        // pointForGoals needs at least as many entries as there are missions.
        for (var i = 0; i < board.CurrentLevel._Mission.Count; i++)
        {
            GameObject slot = Instantiate(slotPrefab);
            slot.transform.SetParent(pointForGoals[i].transform, false);
            GoalSlotBoss goal = slot.GetComponent<GoalSlotBoss>();
            goal.init(board.CurrentLevel._Mission[i]);
        }
        
        if(toolTip != null)
        {
            toolTipText = Singleton<GameManager>.Instance.localization.getText("BossTooltip");
            toolTip.close();
        }
        
        currentState = "Idle";
        isInit = true;
    }

    public int BossLife()
    {
        return life - damage;
    }
    public int BossLifeProgress()
    {
        return life - damageProgress;
    }
    public void makeDamage(int count = 1)
    {
        damage += count;
    }

    public void makeDamageProgress(int count)
    {
        damageProgress += count;
    }

    public void updateLife()
    {
        changeLifeBar();
        CheckConditionPatient();
        // Example: lastKick 10.0 and delayKick 1.7; a call at 11.0 is skipped, and a call at 11.7
        // plays the hit and sets lastKick to 11.7.
        if (lastKick + delayKick <= Time.fixedTime)
        {
            lastKick = Time.fixedTime;
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BOOS_HIT);
            bossAnimation.SetTrigger("MakeDamage");
        }
    }
    void CheckConditionPatient()
    {
        // The state steps Idle to Idle2 (below 50%) to Shatun (below 20%) and then to Dead, as
        // many steps in one call as the life allows; Dead is entered once.
        if(lifePercent < 0.5 && currentState == "Idle")
        {
            delayKick = 3.5f;
            currentState = "Idle2";
            bossAnimation.SetTrigger(currentState);
        }
        if(lifePercent < 0.2 && currentState == "Idle2")
        {
            currentState = "Shatun";
            bossAnimation.SetTrigger(currentState);
        }
        if(damage >= life && currentState != "Dead")
        {
            currentState = "Dead";
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BOOS_DIED);
            bossAnimation.SetTrigger(currentState);
        }
    }

    public void changeLifeBar()
    {
        // The fraction of life left comes from the progress counter: life 10 with damageProgress 3
        // gives 0.1 × 7 = 0.7. With life 0 the result is not a finite number.
        lifePercent = 1 / (float)life * BossLifeProgress();
        lifeBar.fillAmount = lifePercent;
    }

    public void collectObjectComplete()
    {
        makeDamageProgress(1);
        
        updateLife();
    }

    void onStep(GameEvent Event)
    {
        TitleStep.text = board._limitManager.LeftMoves() + " " + Singleton<GameManager>.Instance.localization.getText("PanleGoalsTitleStep");
    }

    public void reset()
    {
        // Removing the listener here keeps a following init from subscribing twice.
        board.eventDispatcher.removeEventListener(BoardEvent.STEP, onStep);
        damage = 0;
        damageProgress = 0;
        lifePercent = 1;
        lifeBar.fillAmount = 1;
        currentState = "Idle";
        delayKick = 1.7f;
        // Rebind returns the animator to its default state, and it is called only on an
        // initialized animator.
        if (bossAnimation.isInitialized)
        {
            bossAnimation.Rebind();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(toolTip != null)
        {
            Vector2 localPoint;
            // Converts the pointer's screen point into this panel's local space; the result is
            // used as the tooltip's local position.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localPoint);
            toolTip.transform.localPosition = new Vector3(localPoint.x, localPoint.y, -2000);
            toolTip.show(toolTipText);
        }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(toolTip != null)
        {
            toolTip.close();
        }
        
    }
    void OnDestroy()
    {
        // Uses board, which is set only in init.
        board.eventDispatcher.removeEventListener(BoardEvent.STEP, onStep);
    }
}
