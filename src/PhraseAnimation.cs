/*
 * Holds the Phrase variants that getRandomPhrase picks from.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhraseAnimation
{
		public List<Phrase> pharseAnimation = new List<Phrase>();
		
}
