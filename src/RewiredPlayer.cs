/*
 * Stores Rewired's player 0 in a static field during Awake.
 */
using UnityEngine;
using Rewired;

public class RewiredPlayer : MonoBehaviour {
	[HideInInspector]
	public static Player player;

	void Awake() {
		player = ReInput.players.GetPlayer(0);
	}

}
