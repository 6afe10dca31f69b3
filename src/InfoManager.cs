using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the comment form's visitor inputs with the data of the registration form.
/// </summary>
public class InfoManager : MonoBehaviour {

	public InputField nomecompleto;
	public InputField datanascimento;
	public InputField email;

	GameController gameController;
	static InfoManager infoManager;

	void Awake()
	{
		gameController = GameController.Instance ();
	}

	public static InfoManager Instance()
	{
		if(!infoManager)
		{
			infoManager = FindObjectOfType (typeof (InfoManager)) as InfoManager; 
			if (!infoManager)
				Debug.LogError ("There needs to be one active InfoManager script on a GameObject in your scene.");
		}

		return infoManager;
	}

	public void SetarValoresContribute()
	{
		// so quando o usuario preencheu o formulario do cubo
		if (!string.IsNullOrEmpty (gameController.nomecompleto))
		{
			nomecompleto.text = gameController.nomecompleto;
			datanascimento.text = gameController.datanascimento;
			email.text = gameController.email;
		}
	}
}
