/*
 * Handles the registration form. GravarCadastroUsuario reads the UI fields into trimmed strings,
 * then checks them in a fixed order. On success it saves the data locally and to the web API,
 * copies it into GameController and loads the intro video scene; on failure it shows the message
 * of the first rule that failed. The _x fields carry the values between these steps, so collecting
 * must run before validating.
 */
using UnityEngine;
using UnityEngine.UI;				// Required when Using UI elements.
using System;						// Required for String conversions.

public class ValidateFormSave : MonoBehaviour
{
	private LocalFilePersist localFilePersist;
	private LoadSceneManager loadSceneManager;
	private GameController gameController;
	private MuseuVirtualApi museuVirtualApi;
	public InputField nomecompleto;
	public Dropdown dianascimento;
	public Dropdown mesnascimento;
	public Dropdown anonascimento;
	public InputField profissao;
	public InputField endereco;
	public InputField email;
	public Text error;

	string nomecompleto_x;
	string datanascimento_x;
	string dianascimento_x;
	string mesnascimento_x;
	string anonascimento_x;

	string profissao_x;
	string endereco_x;
	string email_x;
	string dataHora;
	string errorMessage;

	private void Awake()
	{
		localFilePersist = LocalFilePersist.Instance();
		loadSceneManager = LoadSceneManager.Instance();
		gameController = GameController.Instance();
		museuVirtualApi = MuseuVirtualApi.Instance();
	}

	private void SalvarDadosUsuario()
	{
		// Writes locally first and then to the web API, passing the API's own callback; the last
		// argument is empty in both calls.
		localFilePersist.SaveLocal(nomecompleto_x, datanascimento_x, profissao_x, endereco_x, email_x, dataHora, string.Empty);
		museuVirtualApi.SaveWeb(nomecompleto_x, datanascimento_x, profissao_x, endereco_x, email_x, dataHora, string.Empty, museuVirtualApi.callback);
	}

	private void ColetaDadosPreenchidos()
	{
		//Captura data e hora atual.
		DateTime agora = DateTime.Now;
		// Formatting with the pt-BR culture gives day-first dates and 24-hour times whatever the
		// device locale is.
		System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("pt-BR");
		dataHora = agora.ToString(culture);

		//Remove os espaços do nome.
		nomecompleto_x = nomecompleto.text.Trim();

		//Extrai as datas.
		dianascimento_x = dianascimento.captionText.text;
		mesnascimento_x = mesnascimento.captionText.text;
		anonascimento_x = anonascimento.captionText.text;
		datanascimento_x = dianascimento.captionText.text + "/" + mesnascimento.captionText.text + "/" + anonascimento.captionText.text;

		//Remove os espaços da profissão e endereco.
		profissao_x = profissao.text.Trim();
		endereco_x = endereco.text.Trim();

		//Remove os espaços do email.
		email_x = email.text.Trim();
	}

	private bool ValidaFormulario()
	{
		errorMessage = string.Empty;
		// The name is already trimmed, so it needs at least one inner space: "Ana" fails and "Ana
		// Silva" passes.
		if (nomecompleto_x == string.Empty || !nomecompleto_x.Contains(" ") || nomecompleto_x == " ")
		{
			errorMessage = "Prencher seu nome completo";
			return false;
		}
		if (dianascimento_x == "Dia")
		{
			errorMessage = "Prencher o dia de nascimento";
			return false;
		}
		if (mesnascimento_x == "Mês")
		{
			errorMessage = "Prencher o mês de nascimento";
			return false;
		}
		if (anonascimento_x == "Ano")
		{
			errorMessage = "Prencher o ano de nascimento";
			return false;
		}
		if (profissao_x == string.Empty)
		{
			errorMessage = "Prencher a profissão";
			return false;
		}
		if (endereco_x == string.Empty)
		{
			errorMessage = "Prencher o endereço";
			return false;
		}
		if (email_x == string.Empty || !email_x.Contains("@") || !email_x.Contains(".") || email_x == "@." || email_x == ".@")
		{
			errorMessage = "Prencher um e-mail válido";
			return false;
		}
		return true;
	}

	void SaveOnGameController()
	{
		gameController.nomecompleto = nomecompleto_x;
		gameController.datanascimento = datanascimento_x;
		gameController.profissao = profissao_x;
		gameController.endereco = endereco_x;
		gameController.email = email_x;
		gameController.dataHora = dataHora;
	}

	/// <summary>
	/// GameController only receives the data after validation and saving, so later readers such as
	/// the email senders see only values that passed these checks.
	/// </summary>
	public void GravarCadastroUsuario()
	{
		ColetaDadosPreenchidos();
		bool ParamsValidate = ValidaFormulario();
		if (ParamsValidate)
		{
			SalvarDadosUsuario();
			SaveOnGameController();
			loadSceneManager.CarregaNovaCena("005-video-intro");
		}
		else
		{
			// Only one message is shown, because ValidaFormulario returns at the first rule that
			// fails.
			error.text = errorMessage;
		}
	}
}
