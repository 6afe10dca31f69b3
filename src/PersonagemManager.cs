/*
 * Shows a modal panel with a character's name, question and image, and records the player's typed
 * answer to that question. AtivarModal stores the three values and opens the panel, which freezes
 * the first-person controller and raises menuManager.contributePanel. SaveUserPath reads that flag
 * and ignores object clicks while it is set. GravarContribuicaoUsuario trims and validates the
 * answer, then either shows an error or saves it locally and through the web API with the player's
 * data from GameController. The email goes out one second later. DesativarModal undoes every flag
 * that SetarValoresModal set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class PersonagemManager : MonoBehaviour
{
	public GameObject personagemPanel;

	public Text PersonagemTitleText;

	public Text PersonagemPerguntaText;

	public Image PersonagemImage;

	public InputField resposta;

	public Text error;

	public FirstPersonController controller;

	private string nomePersonagem;
	private string pergunta;
	private Sprite sprite;
	private string resposta_x;
	private string errorMessage;

	//Singleton da classe
	private static PersonagemManager personagemManager;

	private MenuManager menuManager;
	private MessageManager messageManager;
	private GameController gameController;
	private LocalFilePersist localFilePersist;
	private MuseuVirtualApi museuVirtualApi;
	private SendEmail sendEmail;

	/// <summary>
	/// Finds the scene's component on first use and caches it. If none is active, it logs an error
	/// and returns null, so later calls search again.
	/// </summary>
	public static PersonagemManager Instance()
	{
		if(!personagemManager)
		{
			personagemManager = FindObjectOfType(typeof(PersonagemManager)) as PersonagemManager;

			if(!personagemManager)
				Debug.LogError("There needs to be one active PersonagemManager script on a GameObject in your scene.");

		}

		return personagemManager;
	}

	/// <summary>
	/// The shared managers are looked up in Awake, so they must be findable before this object's
	/// Start and before any button calls in.
	/// </summary>
	private void Awake ()
	{
		menuManager = MenuManager.Instance();
		messageManager = MessageManager.Instance();
		gameController = GameController.Instance();
		localFilePersist = LocalFilePersist.Instance();
		museuVirtualApi = MuseuVirtualApi.Instance();
		sendEmail = SendEmail.Instance();
	}

	void Start ()
	{
		personagemPanel.gameObject.SetActive(false);
	}

	public void AtivarModal (string nomePersonagemElemento, string perguntaElemento, Sprite spriteElemento)
	{
		nomePersonagem = nomePersonagemElemento;
		pergunta = perguntaElemento;
		sprite = spriteElemento;
		// Clears the error left over from an earlier failed submit on a previous character.
		error.text = string.Empty;
		SetarValoresModal ();
		personagemPanel.gameObject.SetActive(true);
	}

	private void SetarValoresModal ()
	{
		PersonagemTitleText.text = nomePersonagem;
		PersonagemPerguntaText.text = pergunta;
		PersonagemImage.sprite = sprite;
		// Disabling the controller stops movement and mouse look while the player types in the
		// panel.
		controller.enabled = false;
		controller.GetComponent<CenterCursor>().modalActive = true;
		menuManager.contributePanel = true;
	}

	public void DesativarModal ()
	{
		personagemPanel.gameObject.SetActive(false);
		menuManager.contributePanel = false;
		controller.enabled = true;
		controller.GetComponent<CenterCursor>().modalActive = false;
		// Both CenterCursor flags are reset here, so closing the modal also clears any escape
		// state set while it was open.
		controller.GetComponent<CenterCursor>().escaped = false;
	}

	public void GravarContribuicaoUsuario()
	{
		ColetaDadosPreenchidos();
		bool isValid = ValidaFormulario();
			
		if(isValid)
		{
			SalvarRespostaUsuario();
		}
		else
		{
			//Mostra mensagem de erro
			error.text = errorMessage;
		}
			
	}

	private void ColetaDadosPreenchidos ()
	{
		// Trimming turns a whitespace-only answer such as "   " into "", so it fails validation.
		resposta_x = resposta.text.Trim();
	}

	private bool ValidaFormulario ()
	{
		errorMessage = string.Empty;
		if(resposta_x == string.Empty)
		{
			errorMessage = "Erro: Escreva uma resposta antes de enviar!";
			return false;
		}

		return true;
	}

	private void SalvarRespostaUsuario()
	{
		messageManager.ShowWaitMessage("Aguarde", personagemPanel);
		localFilePersist.SaveContribuicaoLocal(gameController.nomecompleto, gameController.datanascimento, gameController.email,
												gameController.dataHora, nomePersonagem, "Resposta: " + resposta_x);
		museuVirtualApi.SaveContribuicaoWeb(gameController.nomecompleto, gameController.datanascimento, gameController.email,
											gameController.dataHora, nomePersonagem, "Resposta: " + resposta_x, museuVirtualApi.callback);

		// Invoke looks the method up by its string name, so renaming EnviarEmail breaks this
		// without a compile error. The fields it reads are read one second later, so they hold
		// whatever values are current then.
		Invoke("EnviarEmail", 1f);
	}

	private void EnviarEmail ()
	{
		try
		{
			sendEmail.SendEmailRespostaPersonagem(nomePersonagem, pergunta, resposta_x);
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
			messageManager.ShowConfirmationMessage("Erro: Não foi possível enviar o e-mail.");
		}
	}

}
