/*
 * Runs one level's tutorial as a sequence of steps, showing each through a TutorialView and
 * waiting for the event that ends it. View looks up the step by stepID and creates the view under
 * the window canvas on first use. It then subscribes by step type: booster steps wait for a
 * booster selection, board steps for a valid move, and information steps for the OK button.
 * Handlers that advance call View with the next number; when no step has that ID, View dispatches
 * TUTORIAL_FINISH. Board and information steps also hide the view on the next animation
 * completion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Tutorial : EventDispatcher
{
    public int level;
    /// <summary>
    /// Number of the current step, matched against stepID rather than list position; compared with
    /// steps.Count when skipping.
    /// </summary>
    private int tutorStep;
    
    public List<TutorialStep> steps;
	private TutorialView tutorialView;
    public FactoryPanel factory;
    public TutorialStep currentStep;

    public static string TUTORIAL_START = "tutorial_start";
    public static string TUTORIAL_FINISH = "tutorial_finish";
    public static string TUTORIAL_CLOSED = "tutorial_closed";

    public static string TUTORIAL_TYPE_INFORMATION = "inform";
    public static string TUTORIAL_TYPE_BOOSTER = "booster";
    public static string TUTORIAL_TYPE_BOARD = "board";
    public Tutorial(TutorialLevel tutorial)
    {
        // The factory is found by scene object name when the tutorial is constructed, so that
        // object must exist at that moment.
        factory = GameObject.Find("FactoryPopup").GetComponent<FactoryPanel>();
        steps = new List<TutorialStep>();
        level = tutorial.level;
        // Steps are copied into a new list, but the step objects are shared with the source.
        foreach(TutorialStep el in tutorial.steps)
        {
            steps.Add(el);
        }
    }
    
	public void View(int Step = 0)
    { 
        tutorStep = Step;
        // IDs are expected to run 0, 1, 2 and so on; a gap ends the tutorial there, because a
        // missing ID finishes it.
        currentStep = GetTutorialStep(tutorStep);
        if (currentStep != null)
        {
            if (tutorialView == null)
            {
                // The view is built once and reused across steps, and the skip listener is added
                // only at creation, so it is never duplicated.
                GameObject tutorView = factory.CreateObject("TutorialView", null);
                tutorialView = tutorView.GetComponent<TutorialView>();
                tutorialView.buttonSkip.onClick.AddListener(onButtonSkipComplete);
                tutorialView.transform.SetParent(GameObject.Find("CanvasWindow").transform, false);
            }
            tutorialView.gameObject.SetActive(true);
            tutorialView.ShowView(currentStep, level);
            if (currentStep.Type == TUTORIAL_TYPE_BOOSTER)
            {
                Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.SELECTED_BOOSTER, onSelectBooster);
            }
            else if (currentStep.Type == TUTORIAL_TYPE_BOARD)
            {
                Singleton<GameManager>.Instance.board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
                Singleton<GameManager>.Instance._animationManager.eventDispatcher.addEventListener(GameEvents.COMPLETE, onEventComplete);
                Singleton<GameManager>.Instance.board.eventDispatcher.addEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);
            }
            else if (currentStep.Type == TUTORIAL_TYPE_INFORMATION)
            {
                tutorialView.ShowOk();
                // onButtonOK clears these listeners before the next step adds its own, so each
                // press advances one step.
                tutorialView.buttonOK.onClick.AddListener(onButtonOK);
                Singleton<GameManager>.Instance._animationManager.eventDispatcher.addEventListener(GameEvents.COMPLETE, onEventComplete);
            }
        }
        else
        {
            dispatchEventWith(TUTORIAL_FINISH);
        }
    }

	void onButtonOK(){
        tutorialView.buttonOK.onClick.RemoveAllListeners();
        tutorStep++; 
		View(tutorStep);
    }
    void onBoosterUsed(GameEvent ev)
    {
        // Hides the view without advancing; on a board step the tutorial moves on only when a
        // valid move completes.
        Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);
        tutorialView.gameObject.SetActive(false);
    }
    void onEventComplete(GameEvent ev)
    {
        Singleton<GameManager>.Instance._animationManager.eventDispatcher.removeEventListener(GameEvents.COMPLETE, onEventComplete);
        tutorialView.gameObject.SetActive(false);
    }

    void onValidMoveComplete(GameEvent ev)
    {
        // Each advancing handler unsubscribes itself first, so a single event advances exactly one
        // step.
        Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
        tutorStep++;
        View(tutorStep);
    }
    void onSelectBooster(GameEvent ev)
    {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.SELECTED_BOOSTER, onSelectBooster);
        tutorStep++;
        View(tutorStep);
    }
    
    void onButtonSkipComplete()//event
    {
        if (tutorialView != null)
        {
            // Skip removes all four subscriptions whatever the current step's type.
            Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);
            Singleton<GameManager>.Instance._animationManager.eventDispatcher.removeEventListener(GameEvents.COMPLETE, onEventComplete);
            Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.SELECTED_BOOSTER, onSelectBooster);
            Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
            tutorialView.buttonSkip.onClick.RemoveAllListeners();
            Object.Destroy(tutorialView.gameObject);
            tutorialView = null;
        }
        // Example: with 3 steps, skipping at step 1 sends TUTORIAL_CLOSED; TUTORIAL_FINISH is sent
        // only once tutorStep has reached the step count.
        if (tutorStep < steps.Count)
        {
            dispatchEventWith(TUTORIAL_CLOSED);
        }
        else
        {
            dispatchEventWith(TUTORIAL_FINISH);
        }

    }
    public TutorialStep GetTutorialStep(int stepID)
    {
        foreach (TutorialStep el in steps)
        {
            if (el.stepID == stepID)
                return el;
        }
        return null;
    }

    /// <summary>
    /// True only when the current step has a mask entry with this key and touch 1; false when there
    /// is no current step.
    /// </summary>
    public bool checkTouch(string id)
    {
        if (currentStep != null)
        {
            foreach (MaskObject mask in currentStep.mask)
            {
                if (mask.key == id && mask.touch == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void dispose()
    {
        // Same teardown as skipping, but no event is dispatched.
        if (tutorialView != null)
        {
            Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);
            Singleton<GameManager>.Instance._animationManager.eventDispatcher.removeEventListener(GameEvents.COMPLETE, onEventComplete);
            Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.SELECTED_BOOSTER, onSelectBooster);
            Singleton<GameManager>.Instance.board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
            tutorialView.buttonSkip.onClick.RemoveAllListeners();
            Object.Destroy(tutorialView.gameObject);
            tutorialView = null;
        }
    }

}
