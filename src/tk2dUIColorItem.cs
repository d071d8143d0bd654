using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIColorItem*")]
public class tk2dUIColorItem : tk2dUIBaseItemControl
{
	public Color OnDownColor { get { return onDownColor; } set { onDownColor = value; } }
	public Color OnUpColor { get { return onUpColor; } set { onUpColor = value; } }
	
	/// <summary>
	/// Allows for multiple buttons to share the same color item.
	/// </summary>
	public bool UseOnReleaseInsteadOfOnUp { get { return useOnReleaseInsteadOfOnUp; } }
		
	[SerializeField] bool useOnReleaseInsteadOfOnUp = false;
	
	public Color onDownColor = new Color(0.8f, 0.8f, 0.8f);
	/// <summary>
	/// Set in Awake from the sprite, so the fade returns to the colour the sprite had then.
	/// </summary>
	Color onUpColor;
		
	public float colorizeDuration = 0.1f;
	public bool canButtonBeHeldDown = true;
	
	tk2dBaseSprite sprite;
	
	// t keeps track of the progress of colorizing.  When colorizing 
	// completes, t = 1 if button is held down, and t = 0 otherwise.
	float t = 0.0f;
	
	// rate of colorization.  0 when no colorizing is performed.
	float tSpeed = 0.0f;
	
	void Awake()
	{
		sprite = uiItem.GetComponent<tk2dBaseSprite>();
		onUpColor = sprite.color;
		t = 0;
		tSpeed = 0;
	}
	
	void OnEnable()
	{
		if (uiItem == null)
			return;
		
		uiItem.OnDown += ButtonDown;
		
		// A button that cannot be held needs no up handler, because Update reverses the fade at t
		// = 1.
		if (canButtonBeHeldDown)
		{
			if (useOnReleaseInsteadOfOnUp)
			{
				uiItem.OnRelease += ButtonUp;
			}
			else
			{
				uiItem.OnUp += ButtonUp;
			}
		}
	}
	
	void OnDisable()
	{
		if (uiItem == null)
			return;
		
		uiItem.OnDown -= ButtonDown;
		if (canButtonBeHeldDown)
		{
			if (useOnReleaseInsteadOfOnUp)
			{
				uiItem.OnRelease -= ButtonUp;
			}
			else
			{
				uiItem.OnUp -= ButtonUp;
			}
		}
	}
	
	void Update()
	{
		// Nothing to do if colorizing has not been initiated.
		if (tSpeed == 0)
			return;
		
		t += tSpeed * Time.deltaTime;
		
		if (t >= 1)
		{
			t = 1;
			
			// Stop colorizing if canButtonBeHeldDown,
			// otherwise reverse direction of colorizing.
			if (canButtonBeHeldDown)
			{
				tSpeed = 0;
			}
			else
			{
				// Plays the fade back to the up colour straight after reaching the down colour.
				tSpeed = -tSpeed;
			}
		}
		else if (t <= 0)
		{
			t = 0;
			tSpeed = 0;
		}
		
		sprite.color = Color.Lerp(onUpColor, onDownColor, t);
	}
	
	void ButtonDown()
	{
		// A duration of 0.1 gives a speed of 10, so t goes from 0 to 1 in 0.1 seconds.
		tSpeed = 1 / colorizeDuration;
	}
	
	void ButtonUp()
	{
		tSpeed = -1 / colorizeDuration;
	}
	
	/// <summary>
	/// Call this method with <c>true</c> to make hit area callbacks on release.
	/// Call this method with <c>false</c> to make hit area callbacks on up.
	/// To make both buttons share the same color item, do the following:
	///		1. For upButtonHitArea.AddOnReleaseHandler, call InternalSetUseOnReleaseInsteadOfOnUp(true).
	///		2. For overButtonHitArea.AddOnUpHandler, call InternalSetUseOnReleaseInsteadOfOnUp(false).
	/// </summary>
	public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
	{
		// OnDisable unsubscribes using the current flag, so change it only while disabled to keep
		// the handlers matched.
		useOnReleaseInsteadOfOnUp = state;
	}
}
