/*
 * On a left click, casts a ray from the main camera through the mouse position, up to 100 units.
 * If it hits an object named like this one while no MenuManager panel is open, it loads the scene
 * named carregarNivel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadScene : MonoBehaviour
{
	private MenuManager menuManager;
	public string carregarNivel;

	private void Awake()
	{
		menuManager = MenuManager.Instance();
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;	//hit it!
			if( Physics.Raycast(ray, out hit, 100) )
			{
				// The match is by GameObject name, not by reference, so any hit object with the
				// same name counts.
				if(hit.transform.gameObject.name == gameObject.name && !menuManager.modalInfoPanel && !menuManager.contributePanel && !menuManager.messagePanel && !menuManager.menuPanelActive && !menuManager.documentPanel)
				{
					SceneManager.LoadScene(carregarNivel);
				}
			}
		}
	}
}
