/*
 * Runs the map tutorial as an ordered list of step objects, shown one at a time from currentStep.
 * Each step gets init, is activated, may show its hand after a delay, and may subscribe nextStep
 * to the booster click or upgrade events. Steps can also advance through TutorialStepMap.NextStep.
 * After the last step the tutorial destroys itself, and OnDestroy removes the listeners and any
 * pending hand delay.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialMap : MonoBehaviour
{
    public List<TutorialStepMap> steps;

    public static string TUTORIAL1 = "Tutorial1";
    public static string TUTORIAL2 = "Tutorial2";
    public static string TUTORIAL3 = "Tutorial3";

    /// <summary>
    /// selectStep reads steps at this index without a bounds check, so it must stay below
    /// steps.Count.
    /// </summary>
    public int currentStep;
    private TutorialStepMap step;
    private Tween handDelay;
    void Start()
    {
        start();
    }

    public void start()
    {
        if (steps.Count == 0)
        {
            return;
        }
        selectStep();
    }

    public void selectStep()
    {
        step = steps[currentStep];
        // Only a null list entry stops here; that step is not shown and no listener is added.
        if (step == null)
        {
            return;
        }
        step.init(this);
        step.gameObject.SetActive(true);
        if (step.Hand)
        {
            step.Hand.gameObject.SetActive(false);
            step.Hand.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // The hand shows up one second after the step opens, unless the step is left first.
            handDelay = DOVirtual.DelayedCall(1f, step.startHand);
        }

        if (step.EventMapBoosterClick)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CLICK_BOOSTER_BUTTON_MAP, nextStep);
        }
        if (step.EventMapBoosterUpgrade)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CLICK_BOOSTER_BUTTON_UPGRADE, nextStep);
        }
    }

    public void nextStep(GameEvent e = null)
    {
        // Для того. чтобы нельзя было мультикликать
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_BOOSTER_BUTTON_MAP, nextStep);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_BOOSTER_BUTTON_UPGRADE, nextStep);
        // The index advances before the end check; with 3 steps, leaving the third makes
        // currentStep 3 and destroys the tutorial.
        currentStep++;
        // Stops a pending hand delay so the old step's hand does not appear after moving on.
        handDelay.Kill();
        if (currentStep == steps.Count)
        {
            Destroy(this.gameObject);
        }
        else
        {
            step.dispose();
            // Moving to the last sibling draws the tutorial above the other UI under the same
            // parent.
            this.transform.SetAsLastSibling();
            this.step.gameObject.SetActive(false);
            selectStep();
        }
    }

    public void OnDestroy()
    {
        handDelay.Kill();
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_BOOSTER_BUTTON_MAP, nextStep);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_BOOSTER_BUTTON_UPGRADE, nextStep);
    }
}
