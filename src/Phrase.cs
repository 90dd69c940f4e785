/*
 * Holds an ordered list of PhraseText lines, starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Phrase
{
    public List<PhraseText> phraseText = new List<PhraseText>();
		
}
