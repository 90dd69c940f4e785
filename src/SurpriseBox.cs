/// <summary>
/// On destruction, unless it is already destroyed, asks the board to replace it with the result of
/// generateRandomObject.
/// </summary>
public class SurpriseBox : BaseGemObject
{
	public override void Destructor(float delay = 0f)
	{
		if (!_destroyed)
		{
			_board.ObjectReplacement(this, generateRandomObject());
		}
	}

	private BaseGemObject generateRandomObject()
	{
		return null;
	}
}
