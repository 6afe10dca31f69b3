/*
 * Complaint form opened from the menu. ShowReclamePanel swaps the menu panel for an empty form and
 * raises menuManager.contributePanel. EnviarReclamacaoUsuario trims and validates the text. If the
 * text is valid, it shows a wait message and emails the complaint one second later; otherwise it
 * shows the error. The complaint is only emailed and is not saved locally or on the web.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReclameManager : MonoBehaviour
{
	public GameObject menuPanel;

	public GameObject messagePanel;

	public GameObject reclamePanel;

	public InputField reclamacao;

	public Text error;

	private string reclamacao_x;
	private string errorMessage;

	private MenuManager menuManager;
	private SendEmail sendEmail;
	private MessageManager messageManager;

	private void Awake ()
	{
		menuManager = MenuManager.Instance();
		sendEmail = SendEmail.Instance();
		messageManager = MessageManager.Instance();
	}

	private void Start()
	{
		reclamePanel.gameObject.SetActive(false);
	}

	public void ShowReclamePanel ()
	{
		menuPanel.SetActive(false);
		reclamacao.text = string.Empty;
		reclamePanel.SetActive(true);
		menuManager.contributePanel = true;
	}

	public void HideReclamePanel ()
	{
		menuPanel.SetActive(true);
		reclamePanel.SetActive(false);
		menuManager.contributePanel = false;
	}

	public void EnviarReclamacaoUsuario()
	{
		ColetaDadosPreenchidos ();
		bool isValid = ValidaFormulario();
	  
		if(isValid)
		{
			messageManager.ShowWaitMessage("Aguarde...", reclamePanel);
			// Invoked by string name, so renaming EnviarEmail breaks this silently.
			Invoke("EnviarEmail", 1f);
		}
		else
		{
			//Mostra mensagem de erro
			error.text = errorMessage;
		}
	}

	private void ColetaDadosPreenchidos ()
	{
		// A whitespace-only complaint trims to "" and fails validation.
		reclamacao_x = reclamacao.text.Trim();
	}

	private bool ValidaFormulario ()
	{
		errorMessage = string.Empty;
		if(reclamacao_x == string.Empty)
		{
			errorMessage = "Erro: Escreva uma reclamação.";
			return false;
		}

		return true;
	}

	private void EnviarEmail ()
	{
		try
		{
			sendEmail.SendEmailReclamacao(reclamacao_x);
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
			messageManager.ShowConfirmationMessage("Erro: Não foi possível enviar o e-mail.");
		}
	}
}
