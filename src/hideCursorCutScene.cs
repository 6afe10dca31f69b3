/*
 * Hides the system mouse cursor once, when this component starts; it stays hidden until another
 * script makes it visible.
 */
using UnityEngine;

public class hideCursorCutScene : MonoBehaviour {

	void Start()
	{
		Cursor.visible = false;
	}
}
