/*
 * Holds the progress slots, tooltip, bonus slot image and bonus button that GameRoomManager
 * drives; the tooltip is closed on Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GameRoomProgressBar : MonoBehaviour
{
	public List<ProgressBarSlot> progressBarSlots;

	public PanelToolTip toolTip;

	public Image slotBonus;

	public ButtonSound bonusButton;

	void Awake()
	{
		toolTip.close();
	}
}
