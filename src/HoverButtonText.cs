/*
 * Recolors a UI Text when the pointer enters or leaves. Both colors default to the same value, so
 * the text changes only if the Inspector sets them differently.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverButtonText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public Text theText;
	public Color theColor = new Color(0.4f, 0.4f, 0.8f, 0.1f);
	public Color hoverColor = new Color(0.4f, 0.4f, 0.8f, 0.1f);

	public void OnPointerEnter(PointerEventData eventData)
	{
		theText.color = hoverColor;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		theText.color = theColor;
	}
}
