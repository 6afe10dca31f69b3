using UnityEngine;

/// <summary>
/// Holds which panel is open; exhibit clicks, doors and the menus read these flags.
/// </summary>
public class MenuManager : MonoBehaviour {

	public bool modalInfoPanel;
	public bool contributePanel;
	public bool messagePanel;
	public bool menuPanelActive;
	public bool documentPanel;

	static MenuManager menuManager;

	public static MenuManager Instance()
	{
		if(!menuManager)
		{
			menuManager = FindObjectOfType (typeof (MenuManager)) as MenuManager; 
			if (!menuManager)
				Debug.LogError ("There needs to be one active MenuManager script on a GameObject in your scene.");
		}

		return menuManager;
	}
}
