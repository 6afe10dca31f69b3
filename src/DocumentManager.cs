/*
 * Shows a set of document images one at a time on a panel that replaces the modal panel, with
 * previous/next buttons and an "Imagem n de total" label. ShowDocumentPanel resets to the first
 * sprite and caches the count, and both arrows then move within that range. Every change runs
 * atualizaLabelText and showHidePrevNext. The menuManager.documentPanel flag is true only while
 * the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class DocumentManager : MonoBehaviour {

	public GameObject modalPanel;
	public GameObject documentPanel;

	public Image imageDocument;
	public Text textLabel;

	public GameObject buttonPrev, buttonNext;
	public Sprite[] documentsSprites;

	/// <summary>
	/// Zero-based index into documentsSprites. The label adds one to it.
	/// </summary>
	int imageNowShowing;
	int imagesQuant;

	MenuManager menuManager;
	static DocumentManager documentManager;

	void Awake()
	{
		menuManager = MenuManager.Instance ();
	}

	public static DocumentManager Instance()
	{
		if(!documentManager)
		{
			documentManager = FindObjectOfType (typeof (DocumentManager)) as DocumentManager; 
			if (!documentManager)
				Debug.LogError ("There needs to be one active GameController script on a GameObject in your scene.");
		}

		return documentManager;
	}


	void Start () {
		documentPanel.SetActive (false);
	}
		

	/*
	 * Esconde o painel principal e mostra o painel de documentos
	 */
	public void ShowDocumentPanel()
	{
		modalPanel.SetActive (false);
		documentPanel.SetActive (true);

		menuManager.documentPanel = true;

		// Needs at least one sprite. An empty array throws here.
		imageDocument.sprite = documentsSprites [0];
		imageNowShowing = 0;
		imagesQuant = documentsSprites.Length;

		atualizaLabelText ();
		showHidePrevNext ();

	}


	/*
	 * Esconde o painel de documento e retorna para o painel principal
	 */
	public void HideDocumentPanel()
	{
		modalPanel.SetActive (true);
		documentPanel.SetActive (false);
		menuManager.documentPanel = false;
	}


	/*
	 * Ve a proxima imagem
	 */
	public void ShowNextImage()
	{
		// With 3 sprites at index 2, 3 > 3 is false, so the call does nothing.
		if (imagesQuant > imageNowShowing + 1)
		{
			imageNowShowing += 1;
			imageDocument.sprite = documentsSprites [imageNowShowing];

			atualizaLabelText ();
			showHidePrevNext ();
		}
	}


	/*
	 * Ve a imagem anterior
	 */
	public void ShowPrevImage()
	{
		if (imageNowShowing > 0)
		{
			imageNowShowing -= 1;
			imageDocument.sprite = documentsSprites [imageNowShowing];

			atualizaLabelText ();
			showHidePrevNext ();
		}
	}


	void atualizaLabelText()
	{
		textLabel.text = "Imagem " + (imageNowShowing + 1).ToString () + " de " + imagesQuant;
	}


	void showHidePrevNext()
	{
		if (imageNowShowing == 0)
		{
			buttonPrev.SetActive (false);
		}
		else
		{
			buttonPrev.SetActive (true);
		}

		// At index 2 of 3 this hides Next. The label reads "Imagem 3 de 3".
		if(imageNowShowing + 1 == imagesQuant)
		{
			buttonNext.SetActive (false);
		}
		else
		{
			buttonNext.SetActive (true);
		}
	}
}
