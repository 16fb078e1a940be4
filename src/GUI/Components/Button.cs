/*
 * Clickable GUI button on a box collider. Mouse down shrinks it to 90 percent of its original
 * scale and mouse up restores that scale. A click plays a sound and can switch to another menu.
 * The button also has a pressed-looking selected state and an enlarged highlight scale that
 * SetObjectEnabled toggles.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Audio;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Components
{
	[RequireComponent(typeof(BoxCollider))]
	public class Button : GuiComponent
	{
		public bool playAnimations = true;
    public AudioClip clickSound;
    public Menu menuEnable;
    private Vector3 originalScale;
    private Vector3 pressDownScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 animateScale   = new Vector3(1.00f, 1.00f, 1.00f);
    
    #region Methods
    #region Unity Event Functions
    void Start()
    {
      originalScale  = transform.localScale;
      // The highlight scale is stored in absolute terms, so a scale of 1 becomes 1.15 and 2
      // becomes 2.15.
      animateScale.x = originalScale.x + 0.15f;
      animateScale.y = originalScale.y + 0.15f;
      animateScale.z = originalScale.z + 0.15f;
      // The button starts un-highlighted, at its original scale.
      SetObjectEnabled(false);
    }
    
    void OnMouseUp ()
    {
      print("Mouse Clicked");
       PressUp();
    }
    
    void OnMouseDown ()
    {
      PressDown();
    }
    #endregion
    
    protected override void Initialize()
    {
      originalScale = transform.localScale;
    }
    
    public override void PressDown()
    {
      base.PressDown();
      // Vector3.Scale multiplies per axis, so a scale of 2 becomes 1.8 while pressed.
      transform.localScale         = Vector3.Scale(originalScale, pressDownScale);
    }
    
    public override void PressUp()
    {
      base.PressUp ();
      transform.localScale         = originalScale;
    }
    
    public override void Click()
    {
      base.Click();
      // Play sound effect
      AudioManager audioManager = Singleton<AudioManager>.Instance;
      // Falls back to the audio manager's default button sound when no clip is assigned.
      audioManager.Play(clickSound != null ? clickSound : audioManager.soundButton);
      
      // Perform Click
      if (menuEnable)
      {
        // The menu switch happens only when a target menu is assigned.
        Singleton<MenuManager>.Instance.ActivateMenu(menuEnable);
      }
    }
    
    public void OnSelected()
    {
      transform.localScale         = Vector3.Scale(originalScale, pressDownScale);
    }
    
    public void SetObjectEnabled(bool enabled)
    {
      if (enabled)
        transform.localScale = animateScale;
      else
        transform.localScale = originalScale;
    }
		#endregion
	}
}
