using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class CenterCursor : MonoBehaviour 
{

	private CursorLockMode wantedMode;

	/// <summary>
	/// While set, a click does not resume walking and HighlightMouseOver stops swapping sprites.
	/// </summary>
	public bool modalActive;
	public bool escaped;

	private static CenterCursor centerCursor;

	/// <summary>
	/// Finds the scene's CenterCursor on the first call and caches it for later calls.
	/// </summary>
	public static CenterCursor Instance()
	{
		if(!centerCursor)
		{
			centerCursor = FindObjectOfType (typeof (CenterCursor)) as CenterCursor; 
			if (!centerCursor)
				Debug.LogError ("There needs to be one active ModalPanel script on a GameObject in your scene.");
		}
			
		return centerCursor;
	}


	void Start () {
		modalActive = false;
		escaped = false;
	}

	// Apply requested cursor state
	void SetCursorState ()
	{
		Cursor.lockState = wantedMode;
		// Hide cursor when locking
		Cursor.visible = (CursorLockMode.Locked != wantedMode);
	}

	void OnGUI ()
	{
		//Desativa e destrava o cursor se o usuario pressionar a tecla ESC
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// ESC turns walking off and marks the visitor as escaped; a later left click clears
			// the mark.
			escaped = true;
			wantedMode = CursorLockMode.None;
			// Apply cursor state
			Cursor.lockState = wantedMode;
			//desativa o FPS Controller
			gameObject.GetComponent<FirstPersonController>().enabled = false;
		}

		// habilita o cursor e ativa o FPS Controller quando pressionar o botao esquerdo do mouse
		if (Input.GetMouseButtonDown (0) && !modalActive)
		{
			gameObject.GetComponent<FirstPersonController>().enabled = true;
			escaped = false;
			wantedMode = CursorLockMode.Locked;
		}

		// Always apply cursor state so we can pull the curosr out of other stuff
		SetCursorState ();
	}

}
