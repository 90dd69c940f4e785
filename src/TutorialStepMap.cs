using Adic;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// One tutorial step on the map. init stores the owning TutorialMap, points its mask at the scene
/// object named in button, and fills the localized texts. startHand pops the hand to full scale and
/// then moves it back and forth 100 units on one axis. dispose and OnDestroy kill the hand's
/// tweens.
/// </summary>
public class TutorialStepMap : MonoBehaviour
{
    private TutorialMap tutorialMap;

    public int TutorialID;
    public int TutorialStep;
    public bool EventMapBoosterClick;
    public bool EventMapBoosterUpgrade;

    public string button;
    public MaskGameObject mask;

    public GameObject Hand;
    public bool HandAnimationVertical;

    public TMP_Text tutorialText;
    public TMP_Text ButtonNextText;

    private void Awake()
    {
        this.Inject();
    }

    public void init(TutorialMap _tutorialMap)
    {
        tutorialMap = _tutorialMap;
        if (!string.IsNullOrEmpty(this.button))
        {
            // When no object has that name, the mask keeps whatever target it already had.
            GameObject target = GameObject.Find(this.button);
            if (target != null)
            {
                this.mask.pointeDownGameObject = target;
            }
        }

        if (tutorialText != null)
        {
            // The key joins the id and step, so TutorialID 1 with TutorialStep 2 reads
            // "tutorial_map1_2".
            this.tutorialText.text = Singleton<GameManager>.Instance.localization.getText("tutorial_map" + this.TutorialID + "_"+this.TutorialStep);
        }

        if (ButtonNextText != null)
        {
            this.ButtonNextText.text = Singleton<GameManager>.Instance.localization.getText("OK");
        }
    }

    public void startHand()
    {
        Hand.SetActive(true);
        // Earlier hand tweens are killed so repeated calls do not stack loops.
        DOTween.Kill(Hand.transform, false);
    
        Vector3 from = Hand.transform.localPosition;
        if (HandAnimationVertical)
        {
            // The loop swings between the current position and 100 units lower or further left;
            // for example, y 50 moves to -50 and back.
            from.y = from.y - 100;
        } else
        {
            from.x = from.x - 100;
        }

        Hand.transform.DOScale(new Vector3(1, 1, 1), 0.4f).OnComplete(()=> {
            Hand.transform.DOLocalMove(from, 0.8f).SetLoops(-1, LoopType.Yoyo);
        });
    }

    public void dispose()
    {
        if (Hand)
        {
            DOTween.Kill(Hand.transform, false);
        }
    }

    public void NextStep()
    {
        // tutorialMap stays null until init, so a click before then does nothing.
        if (tutorialMap != null)
        {
            this.tutorialMap.nextStep();
        }
    }

    private void OnDestroy()
    {
        dispose();
    }
}
