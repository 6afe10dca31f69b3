using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the museum played as the visitor plays it, through the example's scenes, with the
/// stand-in servers running.
/// </summary>
public class MuseuTests : IDisposable
{
	static readonly string Servidores = Path.Combine(Path.GetTempPath(), "museu-servidores");
	static readonly string NL = Environment.NewLine;
	/// <summary>
	/// A registration that passes every check. Visita and the first test use it before pressing the
	/// save button.
	/// </summary>
	static readonly string[] Formulario = { "type nomecompleto Ana Souza", "choose dianascimento 12", "choose mesnascimento 05",
		"choose anonascimento 1990", "type profissao Professora", "type endereco Rua São João", "type email ana@museu.br" };

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets a fresh random data folder.
	/// Emptying the server files means Web and Mails see only this test's output.
	/// </summary>
	public MuseuTests()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Servidores, "*", SearchOption.AllDirectories))
			File.Delete(file);
	}

	public void Dispose()
	{
		Directory.Delete(Application.persistentDataPath, true);
	}

	static void Do(params string[] actions)
	{
		foreach (string action in actions)
			Program.Do(action);
	}

	/// <summary>
	/// Host.Find gives null for an unknown name, so a misspelt name fails here with a
	/// NullReferenceException rather than a clear assertion.
	/// </summary>
	static T Get<T>(string name)
	{
		return Host.Find(name).GetComponent<T>();
	}

	static bool Shown(string name)
	{
		return Host.Find(name).activeInHierarchy;
	}

	/// <summary>
	/// A file that was never written reads as empty, so the checks that nothing was saved compare
	/// against the empty string.
	/// </summary>
	static string Read(string path)
	{
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	static string Local(string file)
	{
		return Read(Path.Combine(Application.persistentDataPath, file));
	}

	static string Web(string route)
	{
		return Read(Path.Combine(Servidores, route + ".txt"));
	}

	// The mails received, oldest first, with their base64 parts decoded.
	static string[] Mails()
	{
		string folder = Path.Combine(Servidores, "mail");
		// Mail files are taken in name order. Each one is split into parts at blank lines, and a
		// part made only of base64 characters and line breaks is decoded as UTF-8, so the checks
		// can match the body and attachment text.
		return !Directory.Exists(folder) ? new string[0] : Directory.GetFiles(folder).OrderBy(f => f).Select(f => string.Join("\n\n",
			Regex.Split(File.ReadAllText(f).Replace("\r\n", "\n"), "\n\n").Select(part => Regex.IsMatch(part, "^[A-Za-z0-9+/=\n]+$")
				? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part))).ToArray();
	}

	// Registration, intro video and cut scene, up to the museum.
	static void Visita()
	{
		// Pressing save loads the video scene. Waiting 4 seconds lets the three-second intro
		// finish and the cut scene load, and entering the trigger then reaches the museum with the
		// registered visitor still known.
		Program.Begin(Cenas.Cadastro);
		Do(Formulario);
		Do("press ValidateFormSave.GravarCadastroUsuario", "wait 4", "enter entradaMuseu");
	}

	[Fact]
	public void RegistrationShowsTheFirstErrorInFormOrderAndSavesAValidForm()
	{
		Program.Begin(Cenas.Cadastro);
		Do("type nomecompleto Ana", "press ValidateFormSave.GravarCadastroUsuario");
		// A single word is not accepted as a full name. Checks stop at the first failing field, so
		// the day is only reported once the name passes.
		Assert.Equal("Prencher seu nome completo", Get<Text>("error").text);
		Do("type nomecompleto Ana Souza", "press ValidateFormSave.GravarCadastroUsuario");
		Assert.Equal("Prencher o dia de nascimento", Get<Text>("error").text);
		Do(Formulario);
		Do("type email ana@museu", "press ValidateFormSave.GravarCadastroUsuario");
		Assert.Equal("Prencher um e-mail válido", Get<Text>("error").text);
		// A rejected form neither changes the scene nor writes a record.
		Assert.Equal(Cenas.Cadastro, Host.scene);
		Assert.Equal(string.Empty, Local("visitantes.txt"));

		Do("type email ana@museu.br", "press ValidateFormSave.GravarCadastroUsuario");
		GameController visitante = GameController.Instance();
		Assert.Equal(Cenas.Video, Host.scene);
		Assert.Equal("ana@museu.br", visitante.email);
		// No exhibit has been chosen yet, so the last field is empty and the line ends in a bare
		// semicolon.
		Assert.Equal("Ana Souza;12/05/1990;Professora;Rua São João;ana@museu.br;" + visitante.dataHora + ";" + NL, Local("visitantes.txt"));
		Assert.Contains("{\"nomecompleto\": \"Ana Souza\", \"datanascimento\": \"12/05/1990\", \"profissao\": \"Professora\"", Web("visitante"));
	}

	[Fact]
	public void IntroVideoPlaysThenTheCutSceneLoads()
	{
		Program.Begin(Cenas.Video);
		// Waiting 2.5 s runs 25 frames, inside the three-second intro. One more second passes its
		// end, and the next scene loads.
		Do("wait 2.5");
		Assert.Equal(Cenas.Video, Host.scene);
		Do("wait 1");
		Assert.Equal(Cenas.CutScene, Host.scene);
	}

	[Fact]
	public void CutSceneHidesTheCursorAndItsTriggerLoadsTheMuseumThatShowsIt()
	{
		Program.Begin(Cenas.CutScene);
		// The cut scene's script hides the cursor in its Start, which Program.Begin's first frame
		// runs.
		Assert.False(Cursor.visible);
		Do("enter entradaMuseu");
		Assert.Equal(Cenas.Museu, Host.scene);
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void EscapeStopsWalkingAndAClickResumesItUnlessAModalIsOpen()
	{
		Program.Begin(Cenas.Museu);
		FirstPersonController walking = Get<FirstPersonController>("Visitante");
		Blur blur = Get<Blur>("Camera");
		Do("key Escape");
		Assert.False(walking.enabled);
		Assert.True(blur.enabled);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);

		Do("click");
		Assert.True(walking.enabled);
		Assert.False(blur.enabled);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);

		// With the character modal open, a click must not resume walking.
		Do("ask Dom Pedro | Quem sou eu?", "click");
		Assert.False(walking.enabled);
	}

	[Fact]
	public void ExhibitIsHighlightedUnderTheMouseUnlessAModalIsOpen()
	{
		Program.Begin(Cenas.Museu);
		SpriteRenderer vaso = Get<SpriteRenderer>("Vaso");
		Do("point Vaso");
		Assert.Equal("VasoDestaque", vaso.sprite.name);
		Do("point");
		Assert.Equal("Vaso", vaso.sprite.name);
		Do("ask Dom Pedro | Quem sou eu?", "point Vaso");
		Assert.Equal("Vaso", vaso.sprite.name);
	}

	[Fact]
	public void ExhibitKeepsFacingTheCamera()
	{
		Program.Begin(Cenas.Museu);
		Transform vaso = Get<Transform>("Vaso");
		// Vaso stands at (3,0,4) and the camera at the origin. The direction (-3,0,-4) has length
		// 5, giving forward (-0.6,0,-0.8).
		Assert.Equal(-0.6f, vaso.forward.x, 3);
		Assert.Equal(-0.8f, vaso.forward.z, 3);
		// Once the camera moves to (3,0,0), the direction becomes (0,0,-4), so one frame later
		// forward is (0,0,-1).
		Host.Find("Camera").transform.position = new Vector3(3, 0, 0);
		Do("wait 0.1");
		Assert.Equal(0f, vaso.forward.x, 3);
		Assert.Equal(-1f, vaso.forward.z, 3);
	}

	[Fact]
	public void ClickOnAnExhibitIsRecordedUnlessAPanelIsOpen()
	{
		Visita();
		// The click only reaches an exhibit that the mouse points at, since the stub's raycast
		// hits the pointed object.
		Do("point Vaso", "click");
		Assert.Equal("Vaso", GameController.Instance().choice);
		Assert.EndsWith(";ana@museu.br;" + GameController.Instance().dataHora + ";Vaso" + NL, Local("visitantes.txt"));
		Assert.Contains("\"email\": \"ana@museu.br\", \"dataHora\": \"" + GameController.Instance().dataHora + "\", \"choice\": \"Vaso\"}", Web("visitante"));

		// The document panel is open, so the click on Quadro must leave no record.
		Do("press DocumentManager.ShowDocumentPanel", "point Quadro", "click");
		Assert.DoesNotContain("Quadro", Local("visitantes.txt"));
	}

	[Fact]
	public void AFailedPostDoesNotStopTheRecord()
	{
		Program.Begin(Cenas.Museu);
		// Nothing listens on port 1, so the post fails with a WebException. Its message goes to
		// the callback, and the local line is still written.
		MuseuVirtualApi.Instance().url = "http://localhost:1/";
		Do("point Vaso", "click");
		Assert.EndsWith(";Vaso" + NL, Local("visitantes.txt"));
	}

	[Fact]
	public void ClickOnTheDoorLoadsItsSceneUnlessAPanelIsOpen()
	{
		Program.Begin(Cenas.Museu);
		// While the contribute panel is open, the door click does nothing. After the panel is
		// hidden, the mouse still points at Saida, so a plain click loads the registration scene.
		Do("press ContributeManager.ShowContributePanel", "point Saida", "click");
		Assert.Equal(Cenas.Museu, Host.scene);
		Do("press ContributeManager.HideContributePanel", "click");
		Assert.Equal(Cenas.Cadastro, Host.scene);
	}

	[Fact]
	public void DocumentsArePagedWithPrevAndNextShownOrHidden()
	{
		Program.Begin(Cenas.Museu);
		Do("press DocumentManager.ShowDocumentPanel");
		Text label = Get<Text>("paginaDocumento");
		Assert.Equal("Imagem 1 de 3", label.text);
		Assert.False(Shown("anterior"));
		Assert.True(Shown("proxima"));

		// Only three documents exist, so the third press stays on the last page.
		Do("press DocumentManager.ShowNextImage", "press DocumentManager.ShowNextImage", "press DocumentManager.ShowNextImage");
		Assert.Equal("Imagem 3 de 3", label.text);
		Assert.Equal("documento3", Get<Image>("documento").sprite.name);
		Assert.True(Shown("anterior"));
		Assert.False(Shown("proxima"));

		Do("press DocumentManager.ShowPrevImage");
		Assert.Equal("Imagem 2 de 3", label.text);
		Assert.True(Shown("proxima"));
	}

	[Fact]
	public void CommentChecksTheAttachmentSavesAndMailsIt()
	{
		Visita();
		Do("press ContributeManager.ShowContributePanel");
		Assert.Equal("Ana Souza", Get<InputField>("nomeContribua").text);
		Assert.Equal("12/05/1990", Get<InputField>("nascimentoContribua").text);
		Assert.Equal("ana@museu.br", Get<InputField>("emailContribua").text);

		// A .exe attachment is refused before anything is saved.
		Do("type contribuicao Bela obra", "type arquivo nota.exe", "press ContributeManager.GravarContribuicaoUsuario");
		Assert.StartsWith("Erro: Formato não suportado", Get<Text>("errorContribua").text);
		Assert.Equal(string.Empty, Local("contribuicoes.txt"));

		string nota = Path.Combine(Application.persistentDataPath, "nota.txt");
		File.WriteAllText(nota, "Texto anexado");
		// A wait of 1.5 s runs 15 frames, time for the sending steps to finish after the press.
		Do("type arquivo " + nota, "press ContributeManager.GravarContribuicaoUsuario", "wait 1.5");
		// No exhibit was chosen, so the choice field is empty between the timestamp and the
		// comment.
		Assert.EndsWith(";ana@museu.br;" + GameController.Instance().dataHora + ";;Bela obra" + NL, Local("contribuicoes.txt"));
		Assert.Contains("\"contribuicao\": \"Bela obra\"", Web("contribuicao"));
		string mail = Mails().Single();
		Assert.Contains("O anexo foi enviado pelo visitante Ana Souza", mail);
		Assert.Contains(": Bela obra\n", mail);
		Assert.Contains("name=nota.txt", mail);
		Assert.Contains("Texto anexado", mail);
		Assert.Equal("Obrigado! Sua contribuição foi enviada.", Get<Text>("messageText").text);

		// The second send has the attachment field cleared. It leaves the thank-you message as it
		// was and adds no second mail.
		Do("press MessageManager.HideMessagePanel", "type arquivo", "press ContributeManager.GravarContribuicaoUsuario", "wait 1.5");
		Assert.Equal("Obrigado! Sua contribuição foi enviada.", Get<Text>("messageText").text);
		Assert.Single(Mails());
	}

	// The visitor's keys on the file dialog once it shows, on the display the tests are given.
	static Process Hands(string keys)
	{
		// Runs xdotool through bash in the background. It waits up to 60 seconds for a visible
		// window titled Open, focuses it, pauses a second and sends the given keys, so the test
		// needs a display and xdotool.
		return Process.Start("bash", "-c \"timeout 60 xdotool search --sync --onlyvisible --maxdepth 1 --name '^Open$' windowfocus --sync %1 sleep 1 " + keys + "\"");
	}

	[Fact]
	public void AttachmentIsChosenInTheFileDialogAndACancelLeavesNone()
	{
		Program.Begin(Cenas.Museu);
		string nota = Path.Combine(Application.persistentDataPath, "nota.txt");
		File.WriteAllText(nota, "Texto anexado");
		Do("press ContributeManager.ShowContributePanel");
		// The keys must be on their way before the press, because the file dialog they answer
		// opens during that call.
		using (Hands("type --delay 20 " + nota + "; xdotool key Return"))
			Do("press FileManager.OpenFileBrowser");
		Assert.Equal(nota, Get<InputField>("arquivo").text);

		using (Hands("key Escape"))
			Do("press FileManager.OpenFileBrowser");
		// Escape cancels the dialog, and the field is left empty.
		Assert.Equal(string.Empty, Get<InputField>("arquivo").text);
	}

	[Fact]
	public void CharacterQuestionIsAnsweredSavedMailedAndClosed()
	{
		Visita();
		FirstPersonController walking = Get<FirstPersonController>("Visitante");
		Do("ask Dom Pedro | Qual é a sua peça preferida?");
		Assert.True(Shown("personagemPanel"));
		Assert.False(walking.enabled);
		Assert.Equal("Qual é a sua peça preferida?", Get<Text>("personagemPergunta").text);

		Do("press PersonagemManager.GravarContribuicaoUsuario");
		Assert.Equal("Erro: Escreva uma resposta antes de enviar!", Get<Text>("errorPersonagem").text);

		Do("type resposta O vaso", "press PersonagemManager.GravarContribuicaoUsuario", "wait 1.5");
		// The character's name fills the choice field, and the answer is saved with a Resposta
		// prefix.
		Assert.EndsWith(";Dom Pedro;Resposta: O vaso" + NL, Local("contribuicoes.txt"));
		Assert.Contains("\"choice\": \"Dom Pedro\", \"contribuicao\": \"Resposta: O vaso\"", Web("contribuicao"));
		Assert.Contains("Personagem: Dom Pedro\nPergunta: Qual é a sua peça preferida?\nSegue a resposta:\nO vaso", Mails().Single());
		Assert.Equal("Obrigado! Sua resposta foi enviada.", Get<Text>("messageText").text);

		// Closing the message and the modal is not enough: walking resumes only with the following
		// click.
		Do("press MessageManager.HideMessagePanel", "press PersonagemManager.DesativarModal", "click");
		Assert.False(Shown("personagemPanel"));
		Assert.True(walking.enabled);
	}

	[Fact]
	public void ComplaintIsRefusedWhenEmptyAndMailedOtherwise()
	{
		Visita();
		Do("press ReclameManager.ShowReclamePanel", "press ReclameManager.EnviarReclamacaoUsuario");
		Assert.Equal("Erro: Escreva uma reclamação.", Get<Text>("errorReclame").text);

		Do("type reclamacao Muito frio", "press ReclameManager.EnviarReclamacaoUsuario");
		// The wait message shows at once and hides the complaint panel. Closing the message later
		// brings that panel back.
		Assert.Equal("Aguarde...", Get<Text>("messageText").text);
		Assert.False(Shown("reclamePanel"));
		Do("wait 1.5");
		string mail = Mails().Single();
		Assert.Contains("Nome completo: Ana Souza\n", mail);
		Assert.Contains("Segue a reclamação:\nMuito frio\n", mail);
		Assert.Equal("Obrigado! Sua reclamação foi enviada.", Get<Text>("messageText").text);

		Do("press MessageManager.HideMessagePanel");
		Assert.False(Shown("messagePanel"));
		Assert.True(Shown("reclamePanel"));
	}

	[Fact]
	public void AMailTheServerRefusesShowsAnErrorAndTheFormAgain()
	{
		Visita();
		// With a wrong password, the mail server refuses every mail in this test.
		SendEmail.Instance().password = "outra";
		string erro = "Erro: Não foi possível enviar o e-mail.";
		Do("press ReclameManager.ShowReclamePanel", "type reclamacao Muito frio", "press ReclameManager.EnviarReclamacaoUsuario", "wait 1.5");
		Assert.Equal(erro, Get<Text>("messageText").text);
		Do("press MessageManager.HideMessagePanel", "press ReclameManager.HideReclamePanel");

		Do("ask Dom Pedro | Quem sou eu?", "type resposta O vaso", "press PersonagemManager.GravarContribuicaoUsuario", "wait 1.5");
		Assert.Equal(erro, Get<Text>("messageText").text);
		Do("press MessageManager.HideMessagePanel", "press PersonagemManager.DesativarModal");

		string nota = Path.Combine(Application.persistentDataPath, "nota.txt");
		File.WriteAllText(nota, "Texto anexado");
		Do("press ContributeManager.ShowContributePanel", "type arquivo " + nota, "press ContributeManager.GravarContribuicaoUsuario", "wait 1.5");
		Assert.Equal(erro, Get<Text>("messageText").text);
		Do("press MessageManager.HideMessagePanel");
		// After a refused mail, closing the message shows the contribution form again.
		Assert.True(Shown("contribuaPanel"));
		Assert.Empty(Mails());
	}

	[Fact]
	public void ButtonTextChangesColourUnderThePointer()
	{
		Program.Begin(Cenas.Museu);
		HoverButtonText button = Get<HoverButtonText>("botaoContribua");
		Do("point botaoContribua");
		// Pointing at the button calls its pointer-enter handler, which switches the text to the
		// hover colour.
		Assert.Equal(button.hoverColor, button.theText.color);
		Do("point");
		Assert.Equal(button.theColor, button.theText.color);
	}
}
