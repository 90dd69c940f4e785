/*
 * Fills one goal slot with the goal's icon and either its progress count or a check mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalOutOfMoves : MonoBehaviour
{
	[SerializeField]
	private Text count;

	[SerializeField]
	private Image goalImage;

	[SerializeField]
	private GameObject slotCheckBox;

	public void init(MissionLevel goal)
	{
		Board board = Singleton<GameManager>.Instance.board;
		// The check mark is hidden first and shown only for a complete goal, whose counter is then
		// hidden. Otherwise the counter reads current over target, such as "3/10". A null goal
		// leaves only the hidden check mark.
		slotCheckBox.SetActive(false);
		if (goal != null)
		{
			if (goal.isComplete())
			{
				count.gameObject.SetActive(false);
				slotCheckBox.SetActive(true);
			}
			else
			{
				count.text = goal.CurrentCount + "/" + goal.Count;
			}
			// Icon sprite name: DropElement goals join type and color, goals without a color use
			// the type, and all others use the color alone.
			if (goal.Type == "DropElement")
			{
				goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Type + goal.Color);
			}
			else if (string.IsNullOrEmpty(goal.Color))
			{
				goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Type);
			}
			else
			{
				goalImage.sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite(goal.Color);
			}
			goalImage.preserveAspect = true;
		}
	}
}
