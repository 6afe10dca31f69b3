using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows wait and confirmation messages over the panel that sent them.
/// </summary>
public class MessageManager : MonoBehaviour {

	public GameObject messagePanel;
	public Text messageText;

	// painel escondido pela mensagem de aguarde, mostrado de novo ao fechar a mensagem
	GameObject hiddenPanel;

	MenuManager menuManager;
	static MessageManager messageManager;

	void Awake()
	{
		menuManager = MenuManager.Instance ();
	}

	public static MessageManager Instance()
	{
		if(!messageManager)
		{
			messageManager = FindObjectOfType (typeof (MessageManager)) as MessageManager; 
			if (!messageManager)
				Debug.LogError ("There needs to be one active MessageManager script on a GameObject in your scene.");
		}

		return messageManager;
	}

	void Start () {
		messagePanel.SetActive (false);
	}

	public void ShowWaitMessage(string text, GameObject panel)
	{
		hiddenPanel = panel;
		panel.SetActive (false);
		ShowConfirmationMessage (text);
	}

	public void ShowConfirmationMessage(string text)
	{
		messageText.text = text;
		messagePanel.SetActive (true);
		menuManager.messagePanel = true;
	}

	/*
	 * Botao OK: fecha a mensagem e mostra de novo o painel escondido
	 */
	public void HideMessagePanel()
	{
		messagePanel.SetActive (false);
		menuManager.messagePanel = false;
		if (hiddenPanel)
		{
			hiddenPanel.SetActive (true);
			hiddenPanel = null;
		}
	}
}
