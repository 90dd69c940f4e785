/*
 * Maps an animation name to its phrase variants; getRandomPhrase returns one of them at uniform
 * random, or null for an unknown name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PhraseAnimations
{
		public Dictionary<string, PhraseAnimation> pharseAnimation = new Dictionary<string, PhraseAnimation> ();

		public Phrase getRandomPhrase(string name)
		{
			if (pharseAnimation.ContainsKey (name)) {
				PhraseAnimation list = pharseAnimation [name];
				// With an empty variant list, Range(0, 0) returns 0 and the indexing throws.
				int randomNumber = UnityEngine.Random.Range (0, list.pharseAnimation.Count);
				return list.pharseAnimation [randomNumber];
			} else {
				return null;
			}
		}
		
}
