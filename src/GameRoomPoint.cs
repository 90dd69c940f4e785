/*
 * Describes one ring position: an id, an anchor transform, and the scale and alpha that buttons
 * take there.
 */
using UnityEngine;

public class GameRoomPoint : MonoBehaviour {
	public int id;
	public float alpha;
	public Transform position;
	public float scale;
}
