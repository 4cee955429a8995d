/*
 * Runs the two-player split-screen match: it activates only the chosen stadium, keeps kill and
 * death counts for each player, hides a still mouse cursor, and draws menu, restart and score
 * widgets on every GUI pass. Trail scripts reach it through the static Instance set in Awake and
 * report kills with MudandoPlacar. stadiumSelected is static, so it can be set before this scene
 * loads, and Start reads it.
 */
using UnityEngine;

public class LightCycleManagerSplitscreen : MonoBehaviour {
	public string cenaMenu;
	public Estadio[] estadios;
	
	public Texture2D fundo;
	public static int stadiumSelected;
	public static int numberOfEnemies;

	private Vector3 mousePositionLast;
	private bool desligandoMouse = false;

    private bool ganhouAPartida = false;
    [HideInInspector]
    public bool acabouJogo = false;

    private EachPlayerScore[] players;

    private static LightCycleManagerSplitscreen instance;
    public static LightCycleManagerSplitscreen Instance {
        get {
            return instance;
        }
    }
    void Awake() {
        instance = this;
    }

    void Start() {
        players = new EachPlayerScore[2];
        players[0] = new EachPlayerScore();
        players[1] = new EachPlayerScore();

        players[0].name = "Player 1";
        players[0].color = Color.green;
        players[0].id = 0;
        players[1].name = "Player 2";
        players[1].color = Color.red;
        players[1].id = 1;

		// Resets the time scale to 1 so the match runs at normal speed.
		Time.timeScale = 1;
        acabouJogo = false;
        // If stadiumSelected is out of range, every stadium ends up disabled.
        for(int i = 0; i < estadios.Length; i++) {
            if(i == stadiumSelected) {
                estadios[i].gameObject.SetActive(true);
            }
            else {
                estadios[i].gameObject.SetActive(false);
            }
        }
    }

    void Update() {
		DesligandoMouseParado();
    }
    #region Desligando Mouse Parado

    void DesligandoMouseParado() {
        //Esse if serve para checar se o mouse se moveu
        if (Input.mousePosition != mousePositionLast) {
            CancelInvoke("DesligarMouse");
            Screen.showCursor = true;//liga o mouse na tela
            desligandoMouse = false;//desativa o trecho de código que desliga, caso o mouse pare de se mexer
        }
        else {//else se o mouse não se moveu
            if (!desligandoMouse) {//if que chama o Invoke para desligar o mouse no tempo certo
                // The flag lets only one Invoke be queued per idle stretch, so the cursor hides
                // one second after the mouse stops.
                Invoke("DesligarMouse", 1f);
            }
            desligandoMouse = true;
        }
        mousePositionLast = Input.mousePosition;
    }
    void DesligarMouse() {
        Screen.showCursor = false;//desativa o mouse na tela
    }
    #endregion
    void OnGUI() {
        if(fundo != null) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fundo);
        }
		Opcoes ();
		Pontuacao ();
    }


    #region Opções do jogo
    void Opcoes() {
        if (GUI.Button(new Rect(20, 20, 200, 50), "Menu", Utils.skinEspecial.button)) {
			SoundManager.Botao();
			LoadingScreen.CarregarCenaDiferente(cenaMenu);
        }

        if (GUI.Button(new Rect(20, 90, 200, 50), "Restart", Utils.skinEspecial.button)) {
			SoundManager.Botao();
			LoadingScreen.CarregarCenaDiferente(Application.loadedLevelName);
        }
        
    }
    #endregion
    #region Pontuacao
    void Pontuacao() {
        // The shared style's font size and colour are saved and restored afterwards, because other
        // GUI code draws with the same Utils.skinEspecial style.
        int auxTamanhoFonte = Utils.skinEspecial.customStyles[0].fontSize;
        Utils.skinEspecial.customStyles[0].fontSize = 18;
        Color auxColor = Utils.skinEspecial.customStyles[0].normal.textColor;
        float aux = Utils.H(20);
        // Draws one row per player at the right edge, starting at H(20), with each row 30 pixels
        // below the last.
        for (int i = 0; i < players.Length; i++) {
            if (i == 0) {
                Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
            }
            if (i == 1) {
                Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
            }

            GUI.Label(new Rect(Screen.width - 400, aux, 400, 25), (players[i].name + " - Kills: " + players[i].kills + " Deaths: " + players[i].deaths), Utils.skinEspecial.customStyles[0]);
            aux += 30;
        }
        Utils.skinEspecial.customStyles[0].fontSize = auxTamanhoFonte;
        Utils.skinEspecial.customStyles[0].normal.textColor = auxColor;
    }
    #endregion
	/// <summary>
	/// Indices must be 0 or 1, and any other value throws IndexOutOfRangeException. A call with the
	/// same index twice would count both a kill and a death, so callers skip self-kills.
	/// </summary>
	public void MudandoPlacar(int quemMatou, int quemMorreu){
		players [quemMatou].kills ++;
		players [quemMorreu].deaths ++;
	}
}
