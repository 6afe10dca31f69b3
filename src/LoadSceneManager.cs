/*
 * Gives scripts in any scene one shared scene loader: Instance finds and caches the first active
 * LoadSceneManager, and CarregaNovaCena asks SceneManager to load the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour {

	static LoadSceneManager loadSceneManager;

	public static LoadSceneManager Instance()
	{
		if(!loadSceneManager)
		{
			loadSceneManager = FindObjectOfType (typeof (LoadSceneManager)) as LoadSceneManager; 
			if (!loadSceneManager)
				Debug.LogError ("There needs to be one active LoadSceneManager script on a GameObject in your scene.");
		}

		return loadSceneManager;
	}

	public void CarregaNovaCena(string nomeCena)
	{
		SceneManager.LoadScene (nomeCena);
	}
}
