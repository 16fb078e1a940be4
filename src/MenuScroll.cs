/*
 * Controller navigation over the Buttons under this object. Start collects them and marks the
 * first with SetObjectEnabled(true); MenuScrollRight and MenuScrollLeft move the mark, wrapping at
 * the ends, and Confirm clears it and clicks the selected button.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;

public class MenuScroll : MonoBehaviour {

    private Button[] children;
    private int selectedIndex = 0;

	// Use this for initialization
	void Start () {
        GetChildrenButtons();
	}
	
	// Update is called once per frame
	void Update () {
        if (RewiredPlayer.player.GetButtonDown("MenuScrollRight"))
        {
            children[selectedIndex].SetObjectEnabled(false);
            // Wraps at the end: with 4 buttons, right from index 3 goes to 0, and left from 0 goes
            // to 3.
            if (selectedIndex == children.Length - 1)
                selectedIndex = 0;
            else
                selectedIndex++;

            children[selectedIndex].SetObjectEnabled(true);
        }

        if (RewiredPlayer.player.GetButtonDown("MenuScrollLeft"))
        {
            children[selectedIndex].SetObjectEnabled(false);
            if (selectedIndex == 0)
                selectedIndex = children.Length - 1;
            else
                selectedIndex--;

            children[selectedIndex].SetObjectEnabled(true);
        }

        if (RewiredPlayer.player.GetButtonDown("Confirm"))
        {
            Debug.Log("Confirm Pressed");
            // The index is kept after Click, so the next scroll starts from the clicked button.
            children[selectedIndex].SetObjectEnabled(false);
            children[selectedIndex].Click();
        }
	}

    public void GetChildrenButtons()
    {
        // Collected once at Start, so buttons added later are not included; with no buttons the
        // index-0 access below throws.
        children = gameObject.GetComponentsInChildren<Button>();

        foreach (var child in children)
        {
            Debug.Log("Button: " + child.gameObject.name);
        }

        children[selectedIndex].SetObjectEnabled(true);
    }
}
