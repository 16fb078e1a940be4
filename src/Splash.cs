/*
 * Loads MainMenu once real time since startup reaches five seconds.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	void FixedUpdate () {
        if (Time.realtimeSinceStartup >= 5) {
            Application.LoadLevel("MainMenu");
        }
	}
}
