/*
 * Lets controller input step through the Unity UI buttons under this object, wrapping at both
 * ends. The selected button is marked by scaling it up and is clicked on Confirm.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityMenuScroll : MonoBehaviour {
	
	Button[] children;
	int selectedIndex = 0;

	Vector3 originalScale;
	Vector3 pressDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	Vector3 animateScale = new Vector3(1.1f, 1.1f, 1.1f);
	
	private void OnEnable()
	{
		originalScale = transform.localScale;
		// For example, a scale of 1 gives 1.1, which is later applied to the selected button
		// componentwise.
		animateScale = originalScale + new Vector3(0.1f, 0.1f, 0.1f);
		GetChildrenButtons();
	}

	private void Update()
	{

        if (RewiredPlayer.player.GetButtonDown("MenuScrollRight"))
		{
            SetObjectEnabled(false, children[selectedIndex]);

			// Wraps around, e.g. with three buttons index 2 goes to 0.
			if(selectedIndex == children.Length - 1)
			{
				selectedIndex = 0;
			}
			else
			{
				selectedIndex++;
			}
			SetObjectEnabled(true, children[selectedIndex]);
		}
        if (RewiredPlayer.player.GetButtonDown("MenuScrollLeft"))
        {
			SetObjectEnabled(false, children[selectedIndex]);

				if(selectedIndex == 0)
				{
				selectedIndex = children.Length - 1;
				}
				else
				{
					selectedIndex--;
				}
				SetObjectEnabled(true, children[selectedIndex]);
		}
        if (RewiredPlayer.player.GetButtonDown("Confirm"))
        {
			Debug.Log("Confirm Pressed");
			SetObjectEnabled(false, children[selectedIndex]);
			children[selectedIndex].onClick.Invoke();
		}

	}

	public void GetChildrenButtons()
	{
		children = gameObject.GetComponentsInChildren<Button>();
		
		foreach (Button button in children){
			Debug.Log("Button: " + button.gameObject.name);
		}
		// Requires at least one child Button, because the first selection is indexed straight
		// away.
		SetObjectEnabled(true, children[selectedIndex]);
	}

	public void SetObjectEnabled(bool enabled, Button button)
	{
		if(enabled)
		{

		// Only one scale is kept, so a button must be deselected before the next one is selected,
		// as Update does.
		originalScale = button.transform.localScale;

		button.transform.localScale = Vector3.Scale(originalScale, animateScale);
		}
		else
		{			
			button.transform.localScale = originalScale;
		}
	}
}
