/*
 * Records which scene object the player clicks. Each frame, a left click casts a ray from the main
 * camera up to 100 units. If the hit object's name matches this object's name and no menu, modal,
 * message or document panel flag is set, it stores that name as GameController.choice. It then
 * saves a path entry with the player's data both locally and through the web API.
 */
using UnityEngine;

public class SaveUserPath : MonoBehaviour
{
    private LocalFilePersist localFilePersist;
    private GameController gameController;
    private MuseuVirtualApi museuVirtualApi;
    private MenuManager menuManager;

    private string nomeObjeto;

    private void Awake()
    {
        localFilePersist = LocalFilePersist.Instance();
        gameController = GameController.Instance();
        museuVirtualApi = MuseuVirtualApi.Instance();
        menuManager = MenuManager.Instance();
    }

    void Start()
    {
        // The name is cached once, while the click test below compares against the current name.
        nomeObjeto = this.gameObject.name;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100f))
            {
                // The match is by name, so every SaveUserPath on an object with the same name
                // reacts to one click.
                if (hit.transform.gameObject.name == this.gameObject.name)
                {
                    if (!menuManager.modalInfoPanel && !menuManager.contributePanel && !menuManager.messagePanel
                        && !menuManager.menuPanelActive && !menuManager.documentPanel)
                    {
                        SaveOnGameController();
                        SalvarCaminhoUsuario();
                    }
                }
            }
        }
    }

    void SaveOnGameController()
    {
        gameController.choice = nomeObjeto;
    }

    void SalvarCaminhoUsuario()
    {
        localFilePersist.SaveLocal(gameController.nomecompleto, gameController.datanascimento, gameController.profissao, gameController.endereco, gameController.email, gameController.dataHora, nomeObjeto);
        museuVirtualApi.SaveWeb(gameController.nomecompleto, gameController.datanascimento, gameController.profissao, gameController.endereco, gameController.email, gameController.dataHora, nomeObjeto, museuVirtualApi.callback);
    }
}
