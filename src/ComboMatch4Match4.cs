/*
 * Combo of two four-gem matches: it clears MainGem's column and SecondaryGem's row, then destroys
 * the secondary gem's object.
 */
using UnityEngine;

public class ComboMatch4Match4 : ComboMatches {
	public ComboMatch4Match4() : base() {
		MatchType = COMBO_MATCH4_MATCH4;
	}

	public override void ComboEffect() {
		ComboMatchEffect.ColDestruction (MainGem);
		ComboMatchEffect.RowDestruction (SecondaryGem);
		Object.Destroy (SecondaryGem.gameObject);
	}
}
