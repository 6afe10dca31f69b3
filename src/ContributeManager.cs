using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Drives the comment form. It collects the text and an optional attachment path, checks the file
/// type, and saves locally and online. When a file is attached it also sends it by e-mail.
/// </summary>
public class ContributeManager : MonoBehaviour {

	public GameObject modalPanel;
	public GameObject contribuaPanel;
	public GameObject messagePanel;

	public InputField contribuicao;

	public Text error;
	public Text message;

	public GameObject contributeInfo, contributeComentario;

	string contribuicao_x;
	string fileToAtach;

	string errorMessage;

	LocalFilePersist localFilePersist;
	GameController gameController;
	MuseuVirtualApi museuVirtualApi;
	MenuManager menuManager;
	FileManager fileManager;
	SendEmail sendEmail;
	InfoManager infoManager;
	MessageManager messageManager;

	/// <summary>
	/// References are resolved in Awake, so they exist before Start and before any button calls in.
	/// </summary>
	void Awake()
	{
		localFilePersist = LocalFilePersist.Instance ();
		gameController = GameController.Instance ();
		museuVirtualApi = MuseuVirtualApi.Instance ();
		menuManager = MenuManager.Instance ();
		fileManager = FileManager.Instance ();
		sendEmail = SendEmail.Instance ();
		infoManager = InfoManager.Instance ();
		messageManager = MessageManager.Instance ();
	}

	void Start () {
		contribuaPanel.gameObject.SetActive (false);
	}



	/// <summary>
	/// Uses the visitor data held by GameController, saving locally first and then online.
	/// </summary>
	void SalvarDadosUsuario()
	{
		// mostra mensagem de aguarde
		messageManager.ShowWaitMessage ("Aguarde", contribuaPanel);

		// Caso o usuario esteja usando o cubo, esses dados ja estarao persistidos
		localFilePersist.SaveContribuicaoLocal(
			gameController.nomecompleto,
			gameController.datanascimento,
			gameController.email,
			gameController.dataHora,
			gameController.choice,
			contribuicao_x
		);

        // Salva a contribuicao na base Online
        museuVirtualApi.SaveContribuicaoWeb(
			gameController.nomecompleto,
			gameController.datanascimento,
			gameController.email,
			gameController.dataHora,
			gameController.choice,
			contribuicao_x,
			museuVirtualApi.callback
		);

		// se tiver um arquivo, envia o email
		if (fileToAtach != null && fileToAtach != string.Empty)
		{
			// Invoked by method name, so renaming EnviarEmail breaks it without a compile error.
			// The confirmation below is not shown on this path.
			Invoke("EnviarEmail", 1f);
		}
		// se nao, apenas informa que a contribuicao foi enviada
		else
		{
			messageManager.ShowConfirmationMessage ("Obrigado! Sua contribuição foi enviada.");
		}
    }

	/*
	 * Esconde o painel principal e mostra o painel de contribuicao
	 */
	public void ShowContributePanel()
	{
		// limpa o campo da contribuicao, caso o usuario tenha ido em outro menu, cancelado e voltado
		modalPanel.SetActive (false);
		contribuicao.text = string.Empty;

		// limpa o campo do file upload
		fileManager.inputFieldFileUpload.text = string.Empty;

		// seta os valores nos inputs, se o usuario tiver usado o formulario do cubo
		infoManager.SetarValoresContribute ();

		// Always opens on the comment view, whichever view was left showing before.
		contributeInfo.SetActive (false);
		contributeComentario.SetActive (true);

		contribuaPanel.SetActive (true);

		// seta que esta usando o menu de contribuir, assim o mouse nao ativa e desativa outro menu
		menuManager.contributePanel = true;
	}


	/*
	 * Esconde o painel de contribuicao e retorna para o painel principal (INFO => COMENTARIO)
	 */
	public void HideContributePanel()
	{
		modalPanel.SetActive (true);
		contribuaPanel.SetActive (false);

		// informa que esta saindo desse menu, assim o mouse pode ativar e desativar outros menus
		menuManager.contributePanel = false;
	}
		

	/*
	 * Coleta dados preenchidos
	 */
	void ColetaDadosPreenchidos()
	{
		// Trimmed so surrounding spaces are not saved; an empty comment still passes validation.
		contribuicao_x = contribuicao.text.Trim ();

		// Path as placed in the field by FileManager's file dialog; empty means no attachment.
		fileToAtach = fileManager.inputFieldFileUpload.text;
	}


	/*
	 * Valida o formulario
	 */
	bool ValidaFormulario()
	{
		errorMessage = string.Empty;
		//---------------------------------------------------------------
		// valida o upload de arquivo
		//---------------------------------------------------------------
		if (fileToAtach != null && fileToAtach != string.Empty)
		{
			// Matched on the end of the path, case-sensitive: "a.pdf" passes, "a.PDF" and "a.docx"
			// are rejected.
			if (
				!(fileToAtach.EndsWith(".txt")  ||
					fileToAtach.EndsWith(".pdf")  ||
					fileToAtach.EndsWith(".doc")  ||
					fileToAtach.EndsWith(".jpg")  ||
					fileToAtach.EndsWith(".png")  ||
					fileToAtach.EndsWith(".jpeg")))
			{
				errorMessage = "Erro: Formato não suportado. Escolha um arquivo do tipo .txt, .pdf, .doc, .jpg, jpeg ou .png";
				return false;
			}
		}
		return true;
	}



	/*
	 * Grava os dados
	 */
	public void GravarContribuicaoUsuario()
	{
		// Must run before validation, which reads fileToAtach.
		ColetaDadosPreenchidos ();

		bool validacao = ValidaFormulario ();

		if (validacao)
		{
			SalvarDadosUsuario ();
		}
		else
		{
			// On failure nothing is saved; only the error text is shown.
			error.text = errorMessage;
		}
	}

	void EnviarEmail()
	{
		try
		{
			sendEmail.SendEmailContribuition (fileToAtach, contribuicao_x);
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
			messageManager.ShowConfirmationMessage ("Erro: Não foi possível enviar o e-mail.");
		}
	}


	#region Compartilhar
	public void ShowElementosComentar()
	{
		contributeInfo.SetActive (false);
		contributeComentario.SetActive (true);
	}

	public void HideElementosComentar()
	{
		contributeInfo.SetActive (true);
		contributeComentario.SetActive (false);
	}
	#endregion
}
