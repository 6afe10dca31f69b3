/*
 * Makes the system mouse cursor visible once, when this component starts.
 */
using UnityEngine;

public class showCursorCutScene : MonoBehaviour {

	void Start()
	{
		Cursor.visible = true;
	}
}
