/// <summary>
/// One text line of a phrase, with its time and delay values.
/// </summary>
public class PhraseText
{
		public string text;
		public float time;
		public float delay;
		
}
