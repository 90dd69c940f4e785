/*
 * Shows one level goal in the in-game goal panel: its sprite, the amount still needed and a check
 * mark once the goal is met. init copies the counts from a MissionLevel and picks a sprite from
 * the "BaseGemObject" atlas. collectObjectComplete plays a two-step pulse tween, and only when
 * both steps finish does it increment the count, refresh the text and test for completion.
 * checkComplete starts the check-mark animation a single time, guarded by isComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoalSlotInGame : MonoBehaviour, ICollectObject {

    public MissionLevel goal;
    public int currentCount;
    public int goalCount;
    public TMPro.TMP_Text count;
    public Image goalImage;

    public Vector3 currentScale;
    public Image checkBoxChecked;
    public bool isComplete;

    /// <summary>
    /// Reads the board from the GameManager singleton, so the board and its sprite collection must
    /// exist before any slot is initialized.
    /// </summary>
    public void init(MissionLevel _goal) {
        Board board = Singleton<GameManager>.Instance.board;
        goal = _goal;
        // The counts are copied, so later increments change only this slot's currentCount, not the
        // mission's.
        currentCount = _goal.CurrentCount;
        goalCount = _goal.Count;
        checkBoxChecked.gameObject.SetActive(false);

        UpdateTextGoals();

        // Sprite names depend on the goal. For a drop goal the name is type plus color, so Type
        // "DropElement" with Color "X" looks up "DropElementX". A goal with no color uses the type
        // alone, and any other colored goal uses the color alone.
        if (goal.Type == "DropElement") {
            goalImage.sprite = board.spriteCollection
              .getAtlas("BaseGemObject")
              .GetSprite(goal.Type + goal.Color);
        } else if (string.IsNullOrEmpty(goal.Color)) {
            goalImage.sprite = board.spriteCollection
              .getAtlas("BaseGemObject")
              .GetSprite(goal.Type);
        } else {
            goalImage.sprite = board.spriteCollection
              .getAtlas("BaseGemObject")
              .GetSprite(goal.Color);
        }

        goalImage.preserveAspect = true;
        // Kept as the base size for the pulse in collectObjectComplete, which grows by 0.2 and
        // shrinks back to this x value.
        currentScale = goalImage.transform.localScale;
    }

    public void UpdateTextGoals() {
        // Shows the amount still needed. With goalCount 10 and currentCount 3 the text reads "7".
        if (count) {
            count.text =
              (goalCount - currentCount).ToString();
        }
    }

    public bool Checked {
        set {
            checkBoxChecked.gameObject.SetActive(value);
        }
    }

    public void collectObjectComplete() {
        Singleton<GameManager>
          .Instance
          ._soundManager
          .playSound(SoundManager.SOUND_GOAL_ICREASE);

        // The scale is set uniformly from the base x value: up by 0.2 over 0.1 s, then back over
        // 0.1 s. The count therefore rises about 0.2 s after the call, not immediately.
        goalImage.transform
          .DOScale(currentScale.x + 0.2f, 0.1f)
          .SetEase(Ease.Linear)
          .OnComplete(() => {
              goalImage.transform
                .DOScale(currentScale.x, 0.1f)
                .SetEase(Ease.Linear)
                .OnComplete(() => {
                    currentCount++;
                    UpdateTextGoals();
                    checkComplete();
                });
          });
    }

    /// <summary>
    /// isComplete makes this one-shot, so the sound and the check animation run only the first time
    /// the count reaches the goal.
    /// </summary>
    public void checkComplete() {
        if (isComplete == false && isCompleteGoal()) {
            isComplete = true;
            count.gameObject.SetActive(false);
            AnimationChecked();
        }
    }

    public bool isCompleteGoal() {
        return currentCount >= goalCount;
    }

    public void AnimationChecked() {
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_GOAL_COMPLETE);
        checkBoxChecked.gameObject.SetActive(true);
        // The check mark starts at 4x scale, 80% opaque and tilted 45 degrees. Over 0.35 s it
        // shrinks to a quarter of that (scale 1), fades to full opacity and turns back to the
        // rotation captured before the tilt.
        checkBoxChecked.transform.localScale = new Vector3(4, 4);
        Color alpha = checkBoxChecked.color;
        alpha.a = 0.8f;
        checkBoxChecked.color = alpha;
        Quaternion rotation = checkBoxChecked.transform.rotation;
        Sequence seq = DOTween.Sequence();

        checkBoxChecked.transform.Rotate(new Vector3(0, 0, 45));

        seq.Append(checkBoxChecked.transform.DOScale(checkBoxChecked.transform.localScale.x / 4, 0.35f));
        seq.Join(checkBoxChecked.DOFade(1, 0.35f));
        seq.Join(checkBoxChecked.transform.DOLocalRotateQuaternion(rotation, 0.35f));
    }

    /// <summary>
    /// Only refreshes the text from the current counts. It does not clear isComplete or hide the
    /// check mark.
    /// </summary>
    public void reset() {
        UpdateTextGoals();
    }
}
