/*
 * Builds and sends plain-text emails over SMTP, each carrying the visitor's registration data read
 * from GameController plus the content passed in, then shows a thank-you message through
 * MessageManager. All three public send methods follow the same path: build the subject and body,
 * create an SmtpClient for host on port 587 with SSL, log in with from and password, install a
 * certificate validation callback, send synchronously, then dispose the message and client. A
 * static lookup caches the scene's single instance, and the object survives scene loads. Awake
 * must run before any send, because every body reads from gameController.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

public class SendEmail : MonoBehaviour
{
	public string from;
	private GameController gameController;
	private MessageManager messageManager;
	/// <summary>
	/// Filled lazily by Instance(); stays null, with an error logged, when no active SendEmail is
	/// in the scene, so callers must handle a null return.
	/// </summary>
	private static SendEmail sendEmail;
	public string to;
	public string password;
	/// <summary>
	/// Default SMTP server, which can be overridden in the Inspector; port and SSL are fixed inside
	/// each send method.
	/// </summary>
	public string host = "smtp.gmail.com";

	/// <summary>
	/// Every send method reads visitor fields from gameController, so a null here turns each send
	/// into a NullReferenceException.
	/// </summary>
	private void Awake()
	{
		gameController = GameController.Instance();
	}

	/// <summary>
	/// Returns the cached instance. It searches with FindObjectOfType on the first call, and again
	/// whenever the cached object was destroyed, since Unity's object-to-bool conversion treats
	/// destroyed objects as false.
	/// </summary>
	public static SendEmail Instance()
	{
		if (!sendEmail)
		{
			sendEmail = FindObjectOfType(typeof(SendEmail)) as SendEmail;
			if (!sendEmail)
			{
				Debug.LogError("There needs to be one active SendEmail script on a GameObject in your scene.");
			}
		}
		return sendEmail;
	}

	/// <summary>
	/// Keeping this GameObject across scene changes keeps the cached static reference valid after
	/// each load.
	/// </summary>
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The body lists the visitor data, the chosen route element (choice) and the comment. Send
	/// blocks the calling frame until the server answers, and any file or SMTP exception propagates
	/// before the confirmation is shown.
	/// </summary>
	public void SendEmailContribuition(string attachmentFilename, string message)
	{
		MailMessage mail = new MailMessage();
		mail.From = new MailAddress(from);
		mail.To.Add(to);
		mail.Subject = "Museu Virtual - Anexo enviado por " + gameController.nomecompleto;
		mail.Body = "O anexo foi enviado pelo visitante " + gameController. nomecompleto + "\n\n";

		mail.Body += "Seguem os dados do visitante.\n\n";

		mail.Body += "Nome completo: " + gameController.nomecompleto + "\n";
		mail.Body += "Data de nascimento: " + gameController.datanascimento + "\n";
		mail.Body += "Profissão: " + gameController.profissao + "\n";
		mail.Body += "Endereço: " + gameController.endereco + "\n";
		mail.Body += "E-mail: " + gameController.email + "\n";
		mail.Body += "Data e hora da vista: " + gameController.dataHora + "\n";
		mail.Body += "Elemento do percurso: " + gameController.choice + "\n\n";

		mail.Body += "Comentário: " + message + "\n";

		// Attachment opens the file at this path, so a missing file throws here, before any
		// connection is made.
		mail.Attachments.Add(new Attachment(attachmentFilename));

		SmtpClient smtpServer = new SmtpClient(host);
		smtpServer.Port = 587;

		smtpServer.Credentials = new NetworkCredential(from, password);
		smtpServer.EnableSsl = true;

		// Sets a process-wide callback that accepts a server certificate only when no policy
		// errors are reported. It affects every later TLS connection made through
		// ServicePointManager, not just this send.
		ServicePointManager.ServerCertificateValidationCallback = delegate (object s
			, System.Security.Cryptography.X509Certificates.X509Certificate certificate
			, System.Security.Cryptography.X509Certificates.X509Chain chain
			, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
		// The stacked using blocks dispose the message, which also releases the attachment's file,
		// and the client even when Send throws.
		using (mail)
		using (smtpServer)
		{
			smtpServer.Send(mail);
		}

		// MessageManager is looked up on each send rather than in Awake. The confirmation is
		// reached only if Send returned without an exception.
		messageManager = MessageManager.Instance();
		messageManager.ShowConfirmationMessage("Obrigado! Sua contribuição foi enviada.");
	}

	/// <summary>
	/// Same flow as the contribution email but with no attachment and no route element; the
	/// complaint text comes after the visitor data.
	/// </summary>
	public void SendEmailReclamacao(string message)
	{
		MailMessage mail = new MailMessage();
		mail.From = new MailAddress(from);
		mail.To.Add(to);
		mail.Subject = "Museu Virtual - Reclamação enviada por " + gameController.nomecompleto;
		mail.Body = "Foi enviada uma reclamação pelo visitante " + gameController.nomecompleto + "\n\n";

		mail.Body += "Seguem os dados do visitante.\n\n";

		mail.Body += "Nome completo: " + gameController.nomecompleto + "\n";
		mail.Body += "Data de nascimento: " + gameController.datanascimento + "\n";
		mail.Body += "Profissão: " + gameController.profissao + "\n";
		mail.Body += "Endereço: " + gameController.endereco + "\n";
		mail.Body += "E-mail: " + gameController.email + "\n";
		mail.Body += "Data e hora da vista: " + gameController.dataHora + "\n\n";

		mail.Body += "Segue a reclamação:\n";
		mail.Body += message + "\n";
		SmtpClient smtpServer = new SmtpClient(host);
		smtpServer.Port = 587;

		smtpServer.Credentials = new NetworkCredential(from, password);
		smtpServer.EnableSsl = true;

		ServicePointManager.ServerCertificateValidationCallback = delegate (object s
			, System.Security.Cryptography.X509Certificates.X509Certificate certificate
			, System.Security.Cryptography.X509Certificates.X509Chain chain
			, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
		using (mail)
		using (smtpServer)
		{
			smtpServer.Send(mail);
		}

		messageManager = MessageManager.Instance();
		messageManager.ShowConfirmationMessage("Obrigado! Sua reclamação foi enviada.");
	}

	/// <summary>
	/// Same flow again, with the character name and question placed before the visitor's answer
	/// text.
	/// </summary>
	public void SendEmailRespostaPersonagem(string nomePersonagem, string pergunta, string message)
	{
		MailMessage mail = new MailMessage();
		mail.From = new MailAddress(from);
		mail.To.Add(to);
		mail.Subject = "Museu Virtual - Resposta Personagem enviada por " + gameController.nomecompleto;
		mail.Body = "Foi enviada uma resposta para a pergunta de um personagem pelo visitante " + gameController.nomecompleto + "\n\n";

		mail.Body += "Seguem os dados do visitante.\n\n";

		mail.Body += "Nome completo: " + gameController.nomecompleto + "\n";
		mail.Body += "Data de nascimento: " + gameController.datanascimento + "\n";
		mail.Body += "Profissão: " + gameController.profissao + "\n";
		mail.Body += "Endereço: " + gameController.endereco + "\n";
		mail.Body += "E-mail: " + gameController.email + "\n";
		mail.Body += "Data e hora da vista: " + gameController.dataHora + "\n\n";

		mail.Body += "Personagem: " + nomePersonagem + "\n";
		mail.Body += "Pergunta: " + pergunta + "\n";
		mail.Body += "Segue a resposta:\n";
		mail.Body += message + "\n";
		SmtpClient smtpServer = new SmtpClient(host);
		smtpServer.Port = 587;

		smtpServer.Credentials = new NetworkCredential(from, password);
		smtpServer.EnableSsl = true;

		ServicePointManager.ServerCertificateValidationCallback = delegate (object s
			, System.Security.Cryptography.X509Certificates.X509Certificate certificate
			, System.Security.Cryptography.X509Certificates.X509Chain chain
			, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
		using (mail)
		using (smtpServer)
		{
			smtpServer.Send(mail);
		}

		messageManager = MessageManager.Instance();
		messageManager.ShowConfirmationMessage("Obrigado! Sua resposta foi enviada.");
	}
}
