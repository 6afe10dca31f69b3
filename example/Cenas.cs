// The scenes, built as their scene files would build them: GameObjects with the real components and
// their inspector fields. Sprites are blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene on demand. Host calls the registered builder after clearing the objects that
/// were not kept, so a builder only creates objects.
/// </summary>
public static class Cenas
{
	/// <summary>
	/// The same constants are Host's lookup keys and the targets given to triggerLoadScene and
	/// loadScene, so every load names a registered scene.
	/// </summary>
	public const string Cadastro = "004-cadastro", Video = "005-video-intro", CutScene = "Cena-02-cutScene01", Museu = "Cena-03-museu";

	/// <summary>
	/// Host.Register stores builders with the dictionary indexer. Program.Begin runs this on every
	/// start, and each run replaces the earlier builders instead of failing on duplicates.
	/// </summary>
	public static void Registrar()
	{
		Host.Register(Cadastro, CenaCadastro);
		Host.Register(Video, CenaVideo);
		Host.Register(CutScene, CenaCutScene);
		Host.Register(Museu, CenaMuseu);
	}

	/// <summary>
	/// The stub's GameObject constructor puts the object in Host's list, so creating it is enough
	/// for Find and the frames. A null or destroyed parent tests false, and the object then stays
	/// at the root.
	/// </summary>
	static GameObject Objeto(string nome, GameObject pai = null)
	{
		GameObject g = new GameObject(nome);
		if (pai)
			g.transform.SetParent(pai.transform);
		return g;
	}

	/// <summary>
	/// AddComponent runs Awake at once, so a component whose Awake looks up another one must be
	/// created after it.
	/// </summary>
	static T Novo<T>(string nome, GameObject pai = null) where T : Component, new()
	{
		return Objeto(nome, pai).AddComponent<T>();
	}

	/// <summary>
	/// Only the name is set, and View and the tests tell sprites apart by it alone.
	/// </summary>
	static Sprite Branco(string nome)
	{
		return new Sprite { name = nome };
	}

	// Made once, on the object that GameController keeps across scenes; the mail and the web API
	// are the stand-in servers on this machine.
	static void Persistentes()
	{
		// Every builder calls this first. If the GameController object survived the last load, it
		// is found by name and reused with its state; after Host.Begin nothing survives, so a
		// fresh set is built.
		if (Host.Find("GameController"))
			return;
		GameObject g = Objeto("GameController");
		g.AddComponent<GameController>();
		SendEmail sendEmail = g.AddComponent<SendEmail>();
		sendEmail.host = "localhost";
		sendEmail.from = "museu@localhost";
		sendEmail.to = "equipe@localhost";
		sendEmail.password = "museu";
		g.AddComponent<LocalFilePersist>();
		// MuseuVirtualApi appends its route name straight to this base, so the base must end with
		// a slash.
		g.AddComponent<MuseuVirtualApi>().url = "http://localhost:8765/";
		g.AddComponent<LoadSceneManager>();
	}

	/// <summary>
	/// A dropdown is read through its caption text. Program writes the chosen value there, and the
	/// legend is shown until then.
	/// </summary>
	static Dropdown Escolha(string nome, string legenda, GameObject pai)
	{
		Dropdown dropdown = Novo<Dropdown>(nome, pai);
		dropdown.captionText = Novo<Text>(nome + "Legenda", dropdown.gameObject);
		dropdown.captionText.text = legenda;
		return dropdown;
	}

	static void CenaCadastro()
	{
		Persistentes();
		GameObject form = Objeto("formPanel");
		// ValidateFormSave sits outside formPanel and reaches each field only through these
		// references.
		ValidateFormSave validate = Novo<ValidateFormSave>("ValidateFormSave");
		validate.nomecompleto = Novo<InputField>("nomecompleto", form);
		validate.dianascimento = Escolha("dianascimento", "Dia", form);
		validate.mesnascimento = Escolha("mesnascimento", "Mês", form);
		validate.anonascimento = Escolha("anonascimento", "Ano", form);
		validate.profissao = Novo<InputField>("profissao", form);
		validate.endereco = Novo<InputField>("endereco", form);
		validate.email = Novo<InputField>("email", form);
		validate.error = Novo<Text>("error", form);
	}

	static void CenaVideo()
	{
		Persistentes();
		GameObject video = Objeto("video");
		// In the stub, the intro lasts 3 seconds of game time, which is 30 frames of 0.1 s after
		// Play.
		video.AddComponent<Renderer>().material.mainTexture = new MovieTexture { name = "intro", duration = 3 };
		video.AddComponent<movieplay>();
	}

	static void CenaCutScene()
	{
		Persistentes();
		Novo<hideCursorCutScene>("cutScene");
		// Program's enter action passes the Collider of the object named Visitante to
		// OnTriggerEnter, so this object needs one.
		Novo<Collider>("Visitante");
		GameObject entrada = Objeto("entradaMuseu");
		entrada.AddComponent<Collider>();
		entrada.AddComponent<triggerLoadScene>().carregarCena = Museu;
	}

	/// <summary>
	/// The Collider lets the stub's raycast hit the exhibit, and the sprite names are what View and
	/// the highlight check read. Facing the camera at the origin from (3,0,4) gives forward
	/// (-3,0,-4)/5.
	/// </summary>
	static void Exposicao(string nome, Vector3 posicao, Transform alvo)
	{
		GameObject g = Objeto(nome);
		g.transform.position = posicao;
		g.AddComponent<SpriteRenderer>().sprite = Branco(nome);
		g.AddComponent<Collider>();
		g.AddComponent<SaveUserPath>();
		g.AddComponent<HighlightMouseOver>().highlightedSprite = Branco(nome + "Destaque");
		g.AddComponent<SpriteLookCamera>().target = alvo;
	}

	static void CenaMuseu()
	{
		Persistentes();
		Novo<showCursorCutScene>("showCursor");
		// MenuManager must exist first, because MessageManager's Awake, run inside AddComponent,
		// looks it up and keeps it.
		Novo<MenuManager>("MenuManager");
		GameObject messagePanel = Objeto("messagePanel");
		MessageManager messageManager = Novo<MessageManager>("MessageManager");
		// These fields are set after Awake but before the first frame, where MessageManager's
		// Start hides messagePanel.
		messageManager.messagePanel = messagePanel;
		messageManager.messageText = Novo<Text>("messageText", messagePanel);

		GameObject visitante = Objeto("Visitante");
		visitante.AddComponent<Collider>();
		FirstPersonController controller = visitante.AddComponent<FirstPersonController>();
		visitante.AddComponent<CenterCursor>();
		GameObject camera = Novo<Camera>("Camera", visitante).gameObject;
		camera.AddComponent<Blur>();
		camera.AddComponent<BlurSwitch>().fpsController = visitante;

		Exposicao("Vaso", new Vector3(3, 0, 4), camera.transform);
		Exposicao("Quadro", new Vector3(-6, 0, 8), camera.transform);
		GameObject saida = Objeto("Saida");
		saida.AddComponent<Collider>();
		saida.AddComponent<loadScene>().carregarNivel = Cadastro;

		GameObject menu = Objeto("menuPanel");
		HoverButtonText hover = Novo<HoverButtonText>("botaoContribua", menu);
		hover.theText = Novo<Text>("textoContribua", hover.gameObject);
		hover.theText.text = "Contribua";
		// The text starts in the button's resting colour, the one it returns to when the pointer
		// leaves.
		hover.theText.color = hover.theColor;
		hover.hoverColor = new Color(1, 1, 1, 1);

		GameObject contribua = Objeto("contribuaPanel");
		GameObject info = Objeto("contributeInfo", contribua);
		GameObject comentario = Objeto("contributeComentario", contribua);
		Novo<FileManager>("FileManager").inputFieldFileUpload = Novo<InputField>("arquivo", comentario);
		// InfoManager's Awake reads GameController.Instance, which exists because Persistentes ran
		// first.
		InfoManager infoManager = Novo<InfoManager>("InfoManager");
		infoManager.nomecompleto = Novo<InputField>("nomeContribua", comentario);
		infoManager.datanascimento = Novo<InputField>("nascimentoContribua", comentario);
		infoManager.email = Novo<InputField>("emailContribua", comentario);
		ContributeManager contribute = Novo<ContributeManager>("ContributeManager");
		// One menuPanel serves as the modal panel of ContributeManager and DocumentManager and as
		// ReclameManager's menu panel.
		contribute.modalPanel = menu;
		contribute.contribuaPanel = contribua;
		contribute.messagePanel = messagePanel;
		contribute.contribuicao = Novo<InputField>("contribuicao", comentario);
		contribute.error = Novo<Text>("errorContribua", contribua);
		// ContributeManager writes to the same Text that MessageManager shows.
		contribute.message = messageManager.messageText;
		contribute.contributeInfo = info;
		contribute.contributeComentario = comentario;

		GameObject documentos = Objeto("documentPanel");
		DocumentManager document = Novo<DocumentManager>("DocumentManager");
		document.modalPanel = menu;
		document.documentPanel = documentos;
		document.imageDocument = Novo<Image>("documento", documentos);
		document.textLabel = Novo<Text>("paginaDocumento", documentos);
		document.buttonPrev = Objeto("anterior", documentos);
		document.buttonNext = Objeto("proxima", documentos);
		document.documentsSprites = new[] { Branco("documento1"), Branco("documento2"), Branco("documento3") };

		GameObject personagem = Objeto("personagemPanel");
		PersonagemManager personagemManager = Novo<PersonagemManager>("PersonagemManager");
		personagemManager.personagemPanel = personagem;
		personagemManager.PersonagemTitleText = Novo<Text>("personagemTitulo", personagem);
		personagemManager.PersonagemPerguntaText = Novo<Text>("personagemPergunta", personagem);
		personagemManager.PersonagemImage = Novo<Image>("personagemImagem", personagem);
		personagemManager.resposta = Novo<InputField>("resposta", personagem);
		personagemManager.error = Novo<Text>("errorPersonagem", personagem);
		personagemManager.controller = controller;

		GameObject reclame = Objeto("reclamePanel");
		ReclameManager reclameManager = Novo<ReclameManager>("ReclameManager");
		reclameManager.menuPanel = menu;
		reclameManager.messagePanel = messagePanel;
		reclameManager.reclamePanel = reclame;
		reclameManager.reclamacao = Novo<InputField>("reclamacao", reclame);
		reclameManager.error = Novo<Text>("errorReclame", reclame);
	}
}
