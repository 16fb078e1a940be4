/*
 * Holds a humanoid model's head, hand and chest transforms and maps each BodyParts value to one of
 * them in a dictionary built in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZombieShooterXXL.Tools.Model
{
	public class HumanoidStructure : ModelStructure
	{
		public Transform head;
		public Transform handLeft;
		public Transform handRight;
		public Transform chest;

		private Dictionary<BodyParts, Transform> bodyParts;

		public enum BodyParts
		{
			Head,
			HandLeft,
			HandRight,
			Chest
		}

		private void Awake()
		{
			bodyParts = new Dictionary<BodyParts, Transform>();
			bodyParts[BodyParts.Head] = head;
			bodyParts[BodyParts.HandLeft] = handLeft;
			bodyParts[BodyParts.HandRight] = handRight;
			bodyParts[BodyParts.Chest] = chest;
		}

		#region Utility methods
		/// <summary>
		/// Valid only after Awake; a part left unassigned returns null.
		/// </summary>
		public Transform GetBodyPart(BodyParts bodyPart)
		{
			return bodyParts[bodyPart];
		}
		#endregion
	}
}
