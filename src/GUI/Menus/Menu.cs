using UnityEngine;

namespace ZombieShooterXXL.GUI.Menus
{
	/// <summary>
	/// Base class for menus that MenuManager pushes onto and pops off its stack.
	/// </summary>
	public class Menu : MonoBehaviour
	{
		/// <summary>
		/// Both flags are only declared here; any behaviour tied to them lives outside this class.
		/// </summary>
		public bool disableBackButton;
		public bool clearMenuStack;

		// called when pushed onto the stack
		public virtual void OnStacked() { }
		// called when removed from the stack
		public virtual void OnUnstacked() { }
		
		public void OnEnable()
		{
		}

		public void Update()
		{
            
		}

		
        public void scrollThroughMenu()
        {
           
        }
	}
}
