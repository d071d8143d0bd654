/*
 * Shows this object only while its toggle button is on, checked at Start and again on every
 * toggle.
 */
using UnityEngine;

public class tk2dUITabContent : MonoBehaviour
{
	public tk2dUIToggleButton toggleButton;
	void Start()
	{
		gameObject.SetActive(toggleButton.IsOn);
		toggleButton.OnToggle += toggleButton_OnToggle;
	}
	
    void toggleButton_OnToggle (tk2dUIToggleButton toggleButton)
    {
		gameObject.SetActive(toggleButton.IsOn);	
    }
}
