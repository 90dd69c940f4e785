/*
 * A fixed blocker that boosters or neighbouring matches can clear. At init it creates a MovieClip
 * animation and holds it on its first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloneDynamicBlocker : BaseGemObject
{
	public MovieClip clip;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		ObjectScore = 100;
		this.Type = "CloneBlocker";
		canMove = false;
		canSwap = false;
		canDestroyByBooster = true;
		destroyedInNeighboring = true;
		AnimationDestroyedName = "AnimationCloneBlocker";
		clip = _board.factory.CreateAnimation<MovieClip>("AnimationCloneBlockerClone", transform, transform.position);
		clip.init(16);
		clip.SetFirstFrame();
		soundDestroyedName = SoundManager.SOUND_DROP_COMPLETE;
	}

	public override void Destroyed()
	{
		// Raises the clone manager's isCloneDestroyed flag before the base destroy logic runs, so
		// the clone handling can see that a clone was removed.
		_board._cloneManager.isCloneDestroyed = true;
		base.Destroyed();
	}
}
