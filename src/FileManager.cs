/*
 * Lets the user pick a file with a Windows Forms open dialog and writes the chosen path into
 * inputFieldFileUpload, which ContributeManager reads as the attachment.
 */
using UnityEngine;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class FileManager : MonoBehaviour {
	[DllImport("System.Windows.Forms.dll", EntryPoint = "OpenFileDialog")]
	static extern void OpenFileDialog();

	// armazena o file que o usuario selecionar, para gravar a URL e anexar no email
	public InputField inputFieldFileUpload;

	static FileManager fileManager;



	public static FileManager Instance()
	{
		if(!fileManager)
		{
			fileManager = FindObjectOfType (typeof (FileManager)) as FileManager; 
			if (!fileManager)
				Debug.LogError ("There needs to be one active FileManager script on a GameObject in your scene.");
		}

		return fileManager;
	}

	public void OpenFileBrowser()
	{
        OpenFileDialog ofile = new OpenFileDialog();
		ofile.ShowDialog();
		// The dialog's result is ignored. On cancel the field gets FileName's default empty
		// string, which ContributeManager treats as no attachment.
		inputFieldFileUpload.text = ofile.FileName;
	}
}
