// Stand-in for the Rewired input library: a player whose actions are the engine's Input buttons
// and axes of the same name.
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		internal Player() { }

		/// <summary>Held: the button is down or the axis is positive.</summary>
		public bool GetButton(string actionName)
		{
			return Input.GetButton(actionName) || Input.GetAxis(actionName) > 0f;
		}

		public bool GetButtonDown(string actionName)
		{
			return Input.GetButtonDown(actionName);
		}

		/// <summary>The axis is negative.</summary>
		public bool GetNegativeButton(string actionName)
		{
			return Input.GetAxis(actionName) < 0f;
		}

		public float GetAxis(string actionName)
		{
			return Input.GetAxis(actionName);
		}
	}
}
