/*
 * Holds one Tutorial per loaded level entry and runs the one for a given level. LoadTutor finds it
 * by level number, subscribes to its finish and close events and starts it at step 0. Either event
 * leads to removeTutorial, which broadcasts TUTOR_FINISH globally, unsubscribes and disposes the
 * tutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController
{
    public List<Tutorial> tutorials;
    public Tutorial CurrentTutorial;
    /// <summary>
    /// isLevelTutorial checks only this fixed array, not the tutorials loaded in init.
    /// </summary>
    public int[] LevelTutorial = new int[] { 1, 2, 3, 4, 5, 9, 13, 16, 20, 21, 32, 40, 64, 79, 95}; // levels with tutorial
    public TutorialController()
    {
        tutorials = new List<Tutorial>();
    }

    public void init(List<TutorialLevel> json)
    {
        foreach (TutorialLevel el in json)
        {
            tutorials.Add(new Tutorial(el));
        }
    }

    public bool isLevelTutorial(int levelID)
    {
        // 95 is the largest entry in the array, so larger IDs return false without a search.
        if (levelID > 95)
        {
            return false;
        }

        return System.Array.IndexOf(LevelTutorial, levelID) != -1;
    }

    public void LoadTutor(int levelID)
    {
        CurrentTutorial = GetTutorial(levelID);
        if (CurrentTutorial != null)
        {
            CurrentTutorial.addEventListener(Tutorial.TUTORIAL_CLOSED, tutorialClosed);
            CurrentTutorial.addEventListener(Tutorial.TUTORIAL_FINISH, tutorialFinished);

            // View is called last, so the listeners are already attached if the tutorial finishes
            // at once because it has no step 0.
            CurrentTutorial.View();
        }
    }

    void tutorialFinished(GameEvent ev)
    {
        removeTutorial();
    }
    void tutorialClosed(GameEvent ev)
    {
        removeTutorial();
    }

    public void removeTutorial()
    {
        // TUTOR_FINISH is broadcast even when no tutorial is current.
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.TUTOR_FINISH);

        if (CurrentTutorial != null)
        {
            CurrentTutorial.removeEventListener(Tutorial.TUTORIAL_FINISH, tutorialFinished);
            CurrentTutorial.removeEventListener(Tutorial.TUTORIAL_CLOSED, tutorialClosed);
            CurrentTutorial.dispose();
            CurrentTutorial = null;
        }
    }

    public Tutorial GetTutorial(int levelID)
    {
        foreach (Tutorial el in tutorials)
        {
            if (el.level == levelID)
                return el;
        }
        return null;
    }
}
