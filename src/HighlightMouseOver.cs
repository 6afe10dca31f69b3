/*
 * Swaps this object's sprite to highlightedSprite while the mouse is over it, and back again on
 * exit. Both swaps are skipped while CenterCursor reports a modal as active.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Characters.FirstPerson;

public class HighlightMouseOver : MonoBehaviour {
	
	private Sprite originalSprite;
	public Sprite highlightedSprite;

	CenterCursor centerCursor;

	void Awake()
	{
		centerCursor = CenterCursor.Instance ();
	}

	void Start () 
	{
		originalSprite = GetComponent<SpriteRenderer> ().sprite;
	}

	void OnMouseEnter()
	{
		if(!centerCursor.modalActive)
		{
			GetComponent<SpriteRenderer> ().sprite = highlightedSprite;
		}
	}

	void OnMouseExit()
	{
		if(!centerCursor.modalActive)
		{
			GetComponent<SpriteRenderer> ().sprite = originalSprite;
		}
	}
}
