/*
 * Holds the user's entered data for other scripts to read, such as ContributeManager. It is found
 * lazily through Instance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public string nomecompleto;
	public string datanascimento;
	public string profissao;
	public string endereco;
	public string email;
	public string dataHora;
	public string choice;

	static GameController gameController;

	public static GameController Instance()
	{
		if(!gameController)
		{
			gameController = FindObjectOfType (typeof (GameController)) as GameController; 
			if (!gameController)
				Debug.LogError ("There needs to be one active GameController script on a GameObject in your scene.");
		}

		return gameController;
	}

	void Start () {
		// Keeps this object across scene loads, so the stored fields survive.
		DontDestroyOnLoad (gameObject);
	}
}
