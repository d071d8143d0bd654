/*
 * Lets the player move the character between platforms, with the static Current marking the
 * occupied one. The first platform to run Awake becomes Current and keeps its Next and Nexter
 * sprites shown. Clicking another platform copies those sprite images to it, hides the old ones
 * and makes it Current.
 */
using UnityEngine;
using System.Collections;

public class Platform : MonoBehaviour
{
	public tk2dSprite Next { get; private set; }
	public tk2dSprite Nexter { get; private set; }

	public static Platform Current { get; set; }

	private tk2dUIItem item;

	private void Awake()
	{
		item = GetComponent<tk2dUIItem>();
		
		Next = gameObject.FindChild("Next").GetComponent<tk2dSprite>();
		Nexter = gameObject.FindChild("Nexter").GetComponent<tk2dSprite>();

		if (Current == null)
			Current = this;
		else
		{
			Next.gameObject.SetActive(false);
			Nexter.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		item.OnClick += item_OnClick;
	}

	private void OnDisable()
	{
		item.OnClick -= item_OnClick;
	}

	private void item_OnClick()
	{
		if (this == Current)
			return;

        Current.Next.gameObject.SetActive(false);
        Current.Nexter.gameObject.SetActive(false);

		Next.GetComponent<tk2dSprite>().spriteId = Current.Next.GetComponent<tk2dSprite>().spriteId;
		Nexter.GetComponent<tk2dSprite>().spriteId = Current.Nexter.GetComponent<tk2dSprite>().spriteId;

		Current = this;

        Current.Next.gameObject.SetActive(true);
		Current.Nexter.gameObject.SetActive(true);

		// Shooting stays off until the coroutine's half-second move to the platform's origin ends;
		// the rotation runs alongside and is not awaited.
		Coroutine.Create(this, CoroutineChangePlatform());

		GameShoot.Instance.enabled = false;
	}

    IEnumerator CoroutineChangePlatform()
    {
		Game.Character.transform.parent = transform;

		RotateCoroutine.Rotate(Game.Character.gameObject, new Vector3(0.0f, 0.0f), 0.5f);
        yield return MoveCoroutine.Decelerate(Game.Character.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 0.5f, true);

		GameShoot.Instance.enabled = true;
    }
}
