/*
 * Keeps a local copy of visitor records and contributions. Both public saves pass their values in
 * a fixed order to Gravar, which joins them with semicolons and appends one line to the named file
 * in the persistent data folder, creating the file if needed. Instance finds and caches the first
 * active component.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Appends each record as one line to a file under Application.persistentDataPath.
/// </summary>
public class LocalFilePersist : MonoBehaviour {

	public string arquivoVisitantes = "visitantes.txt";
	public string arquivoContribuicoes = "contribuicoes.txt";

	static LocalFilePersist localFilePersist;

	public static LocalFilePersist Instance()
	{
		if(!localFilePersist)
		{
			localFilePersist = FindObjectOfType (typeof (LocalFilePersist)) as LocalFilePersist; 
			if (!localFilePersist)
				Debug.LogError ("There needs to be one active LocalFilePersist script on a GameObject in your scene.");
		}

		return localFilePersist;
	}

	public void SaveLocal(string nomecompleto, string datanascimento, string profissao, string endereco, string email, string dataHora, string choice)
	{
		Gravar (arquivoVisitantes, nomecompleto, datanascimento, profissao, endereco, email, dataHora, choice);
	}

	public void SaveContribuicaoLocal(string nomecompleto, string datanascimento, string email, string dataHora, string choice, string contribuicao)
	{
		Gravar (arquivoContribuicoes, nomecompleto, datanascimento, email, dataHora, choice, contribuicao);
	}

	/// <summary>
	/// An empty value still takes its place in the line, so the values a, empty and c give a;;c.
	/// </summary>
	void Gravar(string arquivo, params string[] campos)
	{
		File.AppendAllText (Path.Combine (Application.persistentDataPath, arquivo), string.Join (";", campos) + Environment.NewLine);
	}
}
