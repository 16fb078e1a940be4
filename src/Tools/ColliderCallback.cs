/*
 * Redirects bullet hits on this collider to the Entity stored in parent.
 */
using UnityEngine;
using ZombieShooterXXL.Props;
namespace ZombieShooterXXL.Tools
{
	public class ColliderCallback : MonoBehaviour
	{
		public Entity parent;
	}
}
