/*
 * Empty MonoBehaviour: its Start and Update do nothing.
 */
using TMPro;
using UnityEngine;

public class GameRoomBottomPanel : MonoBehaviour {

    void Start () {
		
	}

	void Update () {
		
	}
}
