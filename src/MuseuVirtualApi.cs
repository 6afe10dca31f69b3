/*
 * Sends visitor records and contributions to a web API as form posts. Each public save lists field
 * names and values in pairs and passes them, with a route name, to Enviar. Enviar posts the form
 * to url plus that route and hands the reply, or the WebException's message, to the callback. The
 * post blocks until the server answers or fails, and Instance finds and caches the first active
 * component.
 */
using UnityEngine;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

/// <summary>
/// Posts the records to the museum's web API as forms. The server's answer, or the error's text,
/// goes to the callback, so a failed post does not stop the caller.
/// </summary>
public class MuseuVirtualApi : MonoBehaviour {

	public string url;

	static MuseuVirtualApi museuVirtualApi;

	public static MuseuVirtualApi Instance()
	{
		if(!museuVirtualApi)
		{
			museuVirtualApi = FindObjectOfType (typeof (MuseuVirtualApi)) as MuseuVirtualApi; 
			if (!museuVirtualApi)
				Debug.LogError ("There needs to be one active MuseuVirtualApi script on a GameObject in your scene.");
		}

		return museuVirtualApi;
	}

	public void SaveWeb(string nomecompleto, string datanascimento, string profissao, string endereco, string email, string dataHora, string choice, Action<string> callback)
	{
		Enviar ("visitante", callback, "nomecompleto", nomecompleto, "datanascimento", datanascimento, "profissao", profissao,
			"endereco", endereco, "email", email, "dataHora", dataHora, "choice", choice);
	}

	public void SaveContribuicaoWeb(string nomecompleto, string datanascimento, string email, string dataHora, string choice, string contribuicao, Action<string> callback)
	{
		Enviar ("contribuicao", callback, "nomecompleto", nomecompleto, "datanascimento", datanascimento, "email", email,
			"dataHora", dataHora, "choice", choice, "contribuicao", contribuicao);
	}

	void Enviar(string rota, Action<string> callback, params string[] campos)
	{
		NameValueCollection form = new NameValueCollection ();
		// Names sit at even positions with each value right after, so the arguments must come in
		// name and value pairs.
		for (int i = 0; i < campos.Length; i += 2)
			form.Add (campos [i], campos [i + 1]);

		string resposta;
		try
		{
			using (WebClient client = new WebClient ())
				resposta = Encoding.UTF8.GetString (client.UploadValues (url + rota, form));
		}
		catch (WebException e)
		{
			resposta = e.Message;
		}
		callback (resposta);
	}

	/// <summary>
	/// A ready-made callback that only logs the reply or the error text.
	/// </summary>
	public void callback(string resposta)
	{
		Debug.Log (resposta);
	}
}
