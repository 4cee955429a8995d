/*
 * Draws a main menu with Unity's immediate-mode GUI as a state machine. On each OnGUI pass it
 * draws the background and logo, then the screen chosen by the integer posicaoMenuAtual; buttons
 * change that integer directly, or through FadeGUI, whose two iTween tweens fade guiAlpha out,
 * switch the screen at the midpoint and fade back in. The mode flags set on the mode-choice screen
 * decide which creation screen appears. Singleplayer and splitscreen copy the chosen stadium and
 * enemy count into static fields, then load a scene through LoadingScreen. The multiplayer paths
 * host or join through the legacy Network and MasterServer APIs, and end with IniciandoJogo
 * running on every peer with its own player id.
 */
using UnityEngine;

public class MenuInicial : MonoBehaviour
{
	/// <summary>
	/// Passed to Network.InitializeServer as the connection limit, and compared with a listed
	/// host's connectedPlayers to mark its room as full.
	/// </summary>
	public int numeroPlayersNoServer;
	/// <summary>
	/// Indexed by lCnStadiunsCurrent to draw the stadium preview; a null entry simply draws no
	/// preview.
	/// </summary>
	public Texture2D[] estadioImage;
	public Texture2D logo;
	
	public string cenaSinglePlayer;
	public string cenaMultiplayer;
	public string cenaSplitScreen;
	public string cenaCreditos;
	/// <summary>
	/// Number of stadium choices; the stadium button cycles the index through 0 to lCnStadiuns-1.
	/// With 3, a click at index 2 gives 3, which is not below 3, so it wraps to 0.
	/// </summary>
	public int lCnStadiuns;
	/// <summary>
	/// Upper bound of the enemy count, which cycles through 1 to lCnEnemies. With 4, a click at 4
	/// gives 5, which is above 4, so it goes back to 1.
	/// </summary>
	public int lCnEnemies;
	private int lCnStadiunsCurrent;
	private int lCnEnemiesCurrent;
	
	/// <summary>
	/// The online host raises this by 100 each time the connection test reports the public port
	/// blocked, so it can differ from the Inspector value after a retry.
	/// </summary>
	public int portaASerUtilizada = 25000;
	/// <summary>
	/// The same game type is used to register hosts and to request the host list, so servers and
	/// clients find each other only if both share it.
	/// </summary>
	public string gameTypeName = "The_Server_13984781237812378001893673";
	
	public bool usarFadeTransicao;
	public Texture2D menuBackground;
	/// <summary>
	/// Screen code read by MaquinaDeEstados. 0 is the start screen and 5 the mode choice; codes
	/// from 600 up are play and network screens, and 900 is loading. Any other value draws only the
	/// background and logo.
	/// </summary>
	private int posicaoMenuAtual;
	private int posicaoMenuAtualCrossFade1;
	private int posicaoMenuAtualCrossFade2;
	/// <summary>
	/// Written into GUI.color's alpha on every pass, so the widgets drawn after it fade with the
	/// tweens.
	/// </summary>
	private float guiAlpha;
	/// <summary>
	/// Goes false while a fade runs so that buttons ignore clicks, and comes back true in
	/// MudandoMenuFinal once the fade-in ends.
	/// </summary>
	private bool podeClicar;
	public float tempoFade = 0.3f;
	private bool crossFadePontoUmAtivado = false;
	
	/// <summary>
	/// Static, so it outlives the menu scene. The host uses 0 and the clients get 1, 2, … in
	/// connection order.
	/// </summary>
	public static int multiplayerID = 0;
	[HideInInspector]
	public bool multiplayer = false;
	[HideInInspector]
	public bool multiplayerOnline = false;
	[HideInInspector]
	public bool isServer = false;
	[HideInInspector]
	public bool singlePlayer = false;
	[HideInInspector]
	public bool splitScreen = false;
	/// <summary>
	/// Stops a second press of Create or START from repeating the action. InicioVariaveis, or a
	/// failed online InitializeServer, turns it back on.
	/// </summary>
	private bool podeCriar = true;
	[HideInInspector]
	public string nomeJogador = string.Empty;
	[HideInInspector]
	public string nomeSalaServidor = string.Empty;
	
	/// <summary>
	/// Set by OnServerInitialized for an online host only; ServerOnlineWaitingCreation polls the
	/// connection test just while it is true.
	/// </summary>
	private bool testandoConexao = false;
	private ConnectionTesterStatus testeConexao;
	
	public static bool jaComecouJogo = false;
	/// <summary>
	/// Kept between passes so that the room list keeps its scroll position.
	/// </summary>
	private Vector2 scrollSalasEncontradas = Vector2.zero;
	
	void Awake()
	{
		// Stored for the static Instance property, through which other components such as
		// NetworkViewEvents read this menu's flags.
		instance = this;
	}
	
	void Start () 
	{
		// Time.timeScale persists across scene loads, so the menu puts normal speed back on start.
		Time.timeScale = 1.0f;
		
		guiAlpha = 1.0f;
		posicaoMenuAtual = 0;
		podeClicar = true;
		InicioVariaveis();
	}
	
	/// <summary>
	/// Disconnects any network session and clears every mode flag, so the menu starts clean both on
	/// scene start and when Back is pressed on a network screen. The enemy count goes back to 1,
	/// but the stadium index keeps its value.
	/// </summary>
	void InicioVariaveis()
	{
		Network.Disconnect();
		
		multiplayer = false;
		multiplayerOnline = false;
		isServer = false;
		singlePlayer = false;
		splitScreen = false;
		jaComecouJogo = false;
		podeCriar = true;
		lCnEnemiesCurrent = 1;
		
		Screen.showCursor = true;
	}
	
	void OnGUI()
	{
		// OnGUI can run several times per frame, once for each GUI event, so every screen method
		// is drawn and checked for clicks on each of those passes.
		MaquinaDeEstados(posicaoMenuAtual);
	}
	
	void MaquinaDeEstados(int variavelAAnalizar)
	{
		
		if(menuBackground != null)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), menuBackground);
		}
		
		if(logo != null)
		{
			GUI.DrawTexture(new Rect(Utils.W(10),Utils.H(10),Utils.W(256),Utils.H(116.5f)), logo);
		}
		
		// A lower GUI.depth draws this script's GUI on top of OnGUI output from scripts with a
		// higher depth.
		GUI.depth = -1;
		
		GUI.color = new Color(1,1,1,guiAlpha);
		// Back from a play or network screen leads to screen 5, and from 700 on it also passes
		// resetar, so leaving disconnects and clears the flags. The loading screen, 900, has no
		// Back button.
		switch(variavelAAnalizar)
		{
		case 0:
			TelaInicial();
			break;
			
		case 5:
			InicioOpcoes();
			Voltar(0);
			break;
			
		case 10:
			Extras();
			Voltar(0);
			break;
			
		case 20:
			Credits();
			Voltar(0);
			break;
			
		case 30:
			Opcoes();
			Voltar(0);
			break;
			
		case 600:
			SingleplayerLevelSelect();
			Voltar(5);
			break;
		case 700:
			MultiplayerSelect();
			Voltar(5, true);
			break;
		case 710:
			MultiplayerSelectCreation();
			Voltar(5, true);
			break;
			
		case 740:
			ServerOnlineWaitingCreation();
			Voltar(5, true);
			break;
		case 742:
			ServerOnlineOn();
			Voltar(5, true);
			break;
		case 744:
			ServerOnlineClienteConectandoAoServer();
			Voltar(5, true);
			break;
		case 746:
			ClienteOnlineEsperandoAcaoServidor();
			Voltar(5, true);
			break;
			
		case 750:
			ServerLocalWaitingPlayers();
			Voltar(5, true);
			break;
		case 780:
			ServerOfflineClientConectando();
			Voltar(5, true);
			break;
		
		case 800:
			SplitscreenSelect();
			Voltar(5, true);
			break;
			
		case 900:
			LoadingScene();
			break;
		}
	}
	
	void TelaInicial()
	{
		// GUI.Button is evaluated first, so each button is still drawn when clicks are ignored
		// during a fade or before LoadingScreen.cenaPronta is true.
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Start", Utils.skinEspecial.button) && podeClicar && LoadingScreen.cenaPronta)
		{
			FadeGUI(5);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "Extras", Utils.skinEspecial.button) && podeClicar && LoadingScreen.cenaPronta)
		{
			FadeGUI(10);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(10),Utils.W(200),Utils.H(50)), "Credits", Utils.skinEspecial.button) && podeClicar && LoadingScreen.cenaPronta)
		{
			FadeGUI(20);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(80),Utils.W(200),Utils.H(50)), "Options", Utils.skinEspecial.button) && podeClicar && LoadingScreen.cenaPronta)
		{
			FadeGUI(30);
		}
	}
	
	/// <summary>
	/// Online and local multiplayer both lead to screen 700; multiplayerOnline later picks the
	/// branch in MultiplayerSelectCreation. Splitscreen also sets singlePlayer.
	/// </summary>
	void InicioOpcoes()
	{
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Singleplayer", Utils.skinEspecial.button) && podeClicar)
		{
			singlePlayer = true;
			splitScreen = false;
			multiplayer = false;
			multiplayerOnline = false;
			FadeGUI(600);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "Multiplayer Online", Utils.skinEspecial.button) && podeClicar)
		{
			singlePlayer = false;
			splitScreen = false;
			multiplayer = true;
			multiplayerOnline = true;
			FadeGUI(700);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(10),Utils.W(200),Utils.H(50)), "Multiplayer Local", Utils.skinEspecial.button) && podeClicar)
		{
			singlePlayer = false;
			splitScreen = false;
			multiplayer = true;
			multiplayerOnline = false;
			FadeGUI(700);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(80),Utils.W(200),Utils.H(50)), "Splitscreen", Utils.skinEspecial.button) && podeClicar)
		{
			singlePlayer = true;
			splitScreen = true;
			multiplayer = false;
			multiplayerOnline = false;
			FadeGUI(800);
		}
	}
	
	void Extras()
	{
		
	}
	
	void Credits()
	{
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Load Credits Scene", Utils.skinEspecial.button) && podeClicar)
		{
			SoundManager.Botao();
			// Credits are a separate scene, loaded without changing the menu state.
			LoadingScreen.CarregarCenaDiferente(cenaCreditos);
		}
	}
	
	void Opcoes()
	{
		
	}
	
	void SingleplayerLevelSelect()
	{
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Stadium: " + lCnStadiunsCurrent, Utils.skinEspecial.button) && podeClicar)
		{
			SoundManager.Botao();
			lCnStadiunsCurrent++;
			if(lCnStadiunsCurrent >= lCnStadiuns)
			{
				lCnStadiunsCurrent = 0;
			}
		}
		// The preview reads estadioImage at the current index, so the array needs at least
		// lCnStadiuns entries.
		if(estadioImage[lCnStadiunsCurrent] != null)
		{
			GUI.DrawTexture(new Rect(Screen.width/2 + Utils.W(120), Screen.height/2 - Utils.H(105) - Utils.W(64),Utils.W(128), Utils.W(128)), estadioImage[lCnStadiunsCurrent]);
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "Enemies: " + lCnEnemiesCurrent, Utils.skinEspecial.button) && podeClicar)
		{
			SoundManager.Botao();
			lCnEnemiesCurrent++;
			if(lCnEnemiesCurrent > lCnEnemies)
			{
				lCnEnemiesCurrent = 1;
			}
		}
		
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(10),Utils.W(200),Utils.H(50)), "START", Utils.skinEspecial.button) && podeClicar)
		{
			SoundManager.Botao();
			// The choices go into static fields of LightCycleManager before the load, so the
			// single-player scene can read them.
			LightCycleManager.numberOfEnemies = lCnEnemiesCurrent;
			LightCycleManager.stadiumSelected = lCnStadiunsCurrent;
			LoadingScreen.CarregarCenaDiferente(cenaSinglePlayer);
		}
	}
	
	void MultiplayerSelect()
	{
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Server", Utils.skinEspecial.button) && podeClicar)
		{
			isServer = true;
			SoundManager.Botao();
			// Both buttons switch to 710 directly, without a fade; isServer then picks the branch
			// there.
			posicaoMenuAtual = 710;
		}
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "Client", Utils.skinEspecial.button) && podeClicar)
		{
			isServer = false;
			SoundManager.Botao();
			posicaoMenuAtual = 710;
		}
	}
	
	/// <summary>
	/// Picks one of four screens from the pair (multiplayerOnline, isServer). An online host names
	/// a room, an online client searches, a local host creates at once, and a local client types an
	/// address.
	/// </summary>
	void MultiplayerSelectCreation()
	{
		// Criar sala para jogadores online = server
		if(multiplayerOnline && isServer)
		{
			if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Stadium: " + lCnStadiunsCurrent, Utils.skinEspecial.button) && podeClicar)
			{
				SoundManager.Botao();
				lCnStadiunsCurrent++;
				if(lCnStadiunsCurrent >= lCnStadiuns)
				{
					lCnStadiunsCurrent = 0;
				}
				// Kept in step with the menu's index, so the value that NetworkViewEvents holds
				// matches the stadium on screen.
				NetworkViewEvents.estadioSelecionado = lCnStadiunsCurrent;
			}
			if(estadioImage[lCnStadiunsCurrent] != null)
			{
				GUI.DrawTexture(new Rect(Screen.width/2 + Utils.W(120), Screen.height/2 - Utils.H(105) - Utils.W(64),Utils.W(128), Utils.W(128)), estadioImage[lCnStadiunsCurrent]);
			}
			
			GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(70),Utils.W(600),Utils.H(50)), "Room Name:", Utils.skinEspecial.label);
			nomeSalaServidor = GUI.TextField(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(15),Utils.W(200),Utils.H(30)), nomeSalaServidor, Utils.skinEspecial.textField);
			
			if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(35),Utils.W(200),Utils.H(50)), "Create", Utils.skinEspecial.button) && podeCriar)
			{
				// Moves to 740 before starting the server; on success, Unity calls
				// OnServerInitialized, which registers the room and starts the connection test
				// that 740 polls.
				posicaoMenuAtual = 740;
				podeCriar = false;
				SoundManager.Botao();
				
				if( nomeSalaServidor == string.Empty )
				{
					// An empty room name is registered as "Default".
					nomeSalaServidor = "Default";
				}
				
				// NAT is used only when the machine has no public address. A failed start, such as a
				// port in use, goes back to this screen.
				if(Network.InitializeServer (numeroPlayersNoServer, portaASerUtilizada, !Network.HavePublicAddress()) != NetworkConnectionError.NoError)
				{
					posicaoMenuAtual = 710;
					podeCriar = true;
				}
			}
		}
		// Criar sala para jogadores online = client (Fazer partida pesquisa na internet para jogar)
		else if(multiplayerOnline && !isServer)
		{
			GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130),Utils.W(600),Utils.H(50)), "Searching Online Games...", Utils.skinEspecial.label);
			MasterServer.ClearHostList();
			MasterServer.RequestHostList(gameTypeName);
			// The list is cleared, requested and left in the same pass, so the request goes out
			// once; the reply comes in asynchronously, and screen 744 polls it.
			posicaoMenuAtual = 744;
		}
		// Criar sala para jogadores offline = Server
		else if(!multiplayerOnline && isServer)
		{
			if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Stadium: " + lCnStadiunsCurrent, Utils.skinEspecial.button) && podeClicar)
			{
				SoundManager.Botao();
				lCnStadiunsCurrent++;
				if(lCnStadiunsCurrent >= lCnStadiuns)
				{
					lCnStadiunsCurrent = 0;
				}
				NetworkViewEvents.estadioSelecionado = lCnStadiunsCurrent;
			}
			if(estadioImage[lCnStadiunsCurrent] != null)
			{
				GUI.DrawTexture(new Rect(Screen.width/2 + Utils.W(120), Screen.height/2 - Utils.H(105) - Utils.W(64),Utils.W(128), Utils.W(128)), estadioImage[lCnStadiunsCurrent]);
			}
			if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "Create", Utils.skinEspecial.button) && podeCriar)
			{
				// On success the local host waits on 750; on failure the screen stays as it is,
				// and no message is shown.
				if(Network.InitializeServer (numeroPlayersNoServer, portaASerUtilizada) == NetworkConnectionError.NoError)
					posicaoMenuAtual = 750;
			}
		}
		// Criar sala para jogadores offline = client (Fazer IP local para jogar)
		else if(!multiplayerOnline && !isServer)
		{
			GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130),Utils.W(600),Utils.H(50)), "Enter the Server IP:", Utils.skinEspecial.label);
			nomeSalaServidor = GUI.TextField(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(70),Utils.W(200),Utils.H(40)), nomeSalaServidor, Utils.skinEspecial.textField);

			if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(10),Utils.W(200),Utils.H(50)), "Connect!", Utils.skinEspecial.button))
			{
				SoundManager.Botao();
				
				// Connects to the typed address on the shared port. The screen shows 780 until
				// OnConnectedToServer moves it to 746.
				Network.Connect(nomeSalaServidor, portaASerUtilizada);
				posicaoMenuAtual = 780;
			}
		}
	}
	
	// Apenas Jogador do Server Online
	void ServerOnlineWaitingCreation()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130), Utils.W(600), Utils.H(50)), "Creating Server...", Utils.skinEspecial.label);
		
		// Until OnServerInitialized sets testandoConexao, only the label is drawn.
		if(testandoConexao)
		{
			// The test is polled each pass until it ends. While it reports the public port blocked,
			// move up 100 ports and re-create and re-register the server, then test again; any
			// other result moves on to the waiting room.
			testeConexao = Network.TestConnection();
			switch( testeConexao )
			{
			// The test is still running, so the screen stays and polls again on the next pass.
			case ConnectionTesterStatus.Undetermined: break;
				// Tentar abrir um server quando a porta ta fechada
			case ConnectionTesterStatus.PublicIPPortBlocked: portaASerUtilizada += 100; Network.Disconnect();Network.InitializeServer ( numeroPlayersNoServer, portaASerUtilizada, !Network.HavePublicAddress () );MasterServer.RegisterHost(gameTypeName, nomeSalaServidor, string.Empty);testeConexao = Network.TestConnection();break;
				// Caso ja de certo apenas prosseguir
			default: posicaoMenuAtual = 742;break;
			}
		}
	}
	
	void ServerOnlineOn()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130), Utils.W(600), Utils.H(40)), "Waiting Players...", Utils.skinEspecial.label);
		
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(60), Utils.W(600), Utils.H(40)), "Server Name: " + nomeSalaServidor, Utils.skinEspecial.label);
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 + Utils.H(10), Utils.W(600), Utils.H(40)), "Players Connected: " + Network.connections.Length, Utils.skinEspecial.label);
		
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(80),Utils.W(200),Utils.H(50)), "START", Utils.skinEspecial.button))
		{
			MasterServer.UnregisterHost();
			// Re-registering with the comment "Full" makes searching clients show this room as
			// full (see the check on comment.Contains) and offer no Join button.
			MasterServer.RegisterHost(gameTypeName, nomeSalaServidor, "Full");
			
			IniciarPartidaServidor();
		}
	}
	
	/// <summary>
	/// Sends IniciandoJogo to each connected client with the current stadium and a player id, then
	/// runs the same method locally as player 0. The RPCs go out first because the local call turns
	/// off sending on group 0. With two clients, they get ids 1 and 2 and the host keeps 0.
	/// </summary>
	void IniciarPartidaServidor()
	{
		// The stadium shown on the server screen, which may have been picked on another screen.
		NetworkViewEvents.estadioSelecionado = lCnStadiunsCurrent;
		for(int i = 0; i < Network.connections.Length ; i++)
		{
			networkView.RPC("IniciandoJogo", Network.connections[i], NetworkViewEvents.estadioSelecionado, i + 1);
		}
		multiplayerID = 0;
		IniciandoJogo(NetworkViewEvents.estadioSelecionado, 0);
	}
	
	void ServerOnlineClienteConectandoAoServer()
	{
		// PollHostList returns what the MasterServer has sent back so far, so the count grows as
		// replies arrive while this screen stays open.
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(200),Utils.W(600),Utils.H(50)), "Rooms Found: " + MasterServer.PollHostList().Length, Utils.skinEspecial.label);
		int numeroSalas = MasterServer.PollHostList().Length;
		// Each room takes 40 scaled units of scroll height; three rooms give Utils.H(120).
		float tamanhoScroll = numeroSalas*Utils.H(40);
		
		scrollSalasEncontradas = GUI.BeginScrollView(new Rect(Screen.width/2 - Utils.W(120), Screen.height/2 - Utils.H(160), Utils.W(230), Utils.H(150)), scrollSalasEncontradas, new Rect(0, Utils.H(10), Utils.W(120), tamanhoScroll));
		if(MasterServer.PollHostList().Length != 0) //Se encontrou algum jogo e de alguma forma estou do lado de fora do botao desconectar, vai se conectar a ele
		{
			HostData[] data = MasterServer.PollHostList();
			for (int i = 0; i < numeroSalas; i++)
			{
				// The label font size is shared skin state, so it is saved and set for each row
				// and put back at the end of the row.
				int fs = Utils.skinEspecial.label.fontSize;
				Utils.skinEspecial.label.fontSize = 20;
				GUI.Label (new Rect(Utils.W(8), Utils.H(10 + (i*40)) , Utils.W(120), Utils.H(35)), data[i].gameName, Utils.skinEspecial.label);
				
				// A room counts as full when its player count reaches the limit, or when its host
				// re-registered with the "Full" comment on START.
				if(data[i].connectedPlayers == numeroPlayersNoServer || data[i].comment.Contains("Full")) //Se ta cheio
				{
					Color temCorDenovo = Utils.skinEspecial.label.normal.textColor;
					Utils.skinEspecial.label.normal.textColor = Color.red;
										
					GUI.Label (new Rect(Utils.W(160), Utils.H(8 + (i*40)), Utils.W(75), Utils.H(35)), "Full", Utils.skinEspecial.label);
					
					Utils.skinEspecial.label.normal.textColor = temCorDenovo;
					
				}
				else
				{
					int temTamanhoDenovo = GUI.skin.button.fontSize;
					GUI.skin.button.fontSize = 15;
					if(GUI.Button (new Rect(Utils.W(130), Utils.H(10 + (i*40)), Utils.W(100), Utils.H(35)), "Join!", Utils.skinEspecial.button))
					{
						SoundManager.Botao();
						// Once connected, OnConnectedToServer moves this client to the waiting
						// screen 746.
						Network.Connect (data[i]);
						MasterServer.ClearHostList ();
						// The host list was just cleared, so the loop stops instead of indexing
						// the stale array, once the font sizes are restored.
						GUI.skin.button.fontSize = temTamanhoDenovo;
						Utils.skinEspecial.label.fontSize = fs;
						break;
					}
					GUI.skin.button.fontSize = temTamanhoDenovo;
				}
				Utils.skinEspecial.label.fontSize = fs;
			}
		}
		
		GUI.EndScrollView ();
	}
	
	void ClienteOnlineEsperandoAcaoServidor()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130), Utils.W(600), Utils.H(60)), "Waiting Server Action...", Utils.skinEspecial.label);
	}
	
	//Apenas Jogador do Server Offline
	void ServerLocalWaitingPlayers()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(150), Screen.height/2 - Utils.H(130),Utils.W(300),Utils.H(50)), "Waiting players...", Utils.skinEspecial.label);
		// Shows this machine's address so that local clients can type it on their Connect screen.
		GUI.Label(new Rect(Screen.width/2 - Utils.W(250), Screen.height/2 - Utils.H(60),Utils.W(500),Utils.H(50)), "Server IP: " + Network.player.ipAddress, Utils.skinEspecial.label);
		
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 + Utils.H(80),Utils.W(200),Utils.H(50)), "START", Utils.skinEspecial.button))
		{
			IniciarPartidaServidor();
		}
	}
	
	//Apenas Jogador Cliente Offline
	void ServerOfflineClientConectando()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130), Utils.W(600), Utils.H(50)), "Connecting...", Utils.skinEspecial.label);
	}
	
	void SplitscreenSelect()
	{
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(130),Utils.W(200),Utils.H(50)), "Stadium: " + lCnStadiunsCurrent, Utils.skinEspecial.button) && podeClicar)
		{
			SoundManager.Botao();
			lCnStadiunsCurrent++;
			if(lCnStadiunsCurrent >= lCnStadiuns)
			{
				lCnStadiunsCurrent = 0;
			}
		}
		if(estadioImage[lCnStadiunsCurrent] != null)
		{
			GUI.DrawTexture(new Rect(Screen.width/2 + Utils.W(120), Screen.height/2 - Utils.H(105) - Utils.W(64),Utils.W(128), Utils.W(128)), estadioImage[lCnStadiunsCurrent]);
		}
		// podeCriar stops a second START from loading the scene again; the stadium goes into
		// LightCycleManagerSplitscreen's static field for the next scene.
		if(GUI.Button(new Rect(Screen.width/2 - Utils.W(100), Screen.height/2 - Utils.H(60),Utils.W(200),Utils.H(50)), "START", Utils.skinEspecial.button) && podeCriar)
		{
			podeCriar = false;
			LightCycleManagerSplitscreen.stadiumSelected = lCnStadiunsCurrent;
			SoundManager.Botao();
			LoadingScreen.CarregarCenaDiferente(cenaSplitScreen);
		}
	}
	
	void LoadingScene()
	{
		GUI.Label(new Rect(Screen.width/2 - Utils.W(300), Screen.height/2 - Utils.H(130),Utils.W(600),Utils.H(50)), "Loading...", Utils.skinEspecial.label);
	}
	
	
	/// <summary>
	/// Draws the Back button at the bottom right; a click goes through FadeGUI, so it is ignored
	/// while a fade runs.
	/// </summary>
	void Voltar(int posicao)
	{
		if(GUI.Button(new Rect(Screen.width - Utils.W(210), Screen.height - Utils.H(60),Utils.W(200),Utils.H(50)), "Back", Utils.skinEspecial.button) && podeClicar)
		{
			FadeGUI(posicao);
		}
	}
	
	/// <summary>
	/// The same Back button, but when resetar is set it first runs InicioVariaveis, which
	/// disconnects and clears the flags before the screen changes.
	/// </summary>
	void Voltar(int posicao, bool resetar)
	{
		if(GUI.Button(new Rect(Screen.width - Utils.W(210), Screen.height - Utils.H(60),Utils.W(200),Utils.H(50)), "Back", Utils.skinEspecial.button) && podeClicar)
		{
			if(resetar)
				InicioVariaveis();
			FadeGUI(posicao);
		}
	}
	
	/// <summary>
	/// Without fading, the screen changes at once. Otherwise the first tween takes alpha from 1 to
	/// 0 over tempoFade and switches the screen at its end; the second waits tempoFade, then takes
	/// alpha from 0 to 1 over twice that time and turns clicks back on. With tempoFade 0.3, the
	/// switch happens at 0.3 s and clicks resume at 0.9 s. The click sound plays even when the
	/// click is ignored.
	/// </summary>
	void FadeGUI(int novaPosicaoMenu)
	{
		SoundManager.Botao();
		
		if(!usarFadeTransicao && podeClicar)
		{
			posicaoMenuAtual = novaPosicaoMenu;
			return;
		}
		
		if(!podeClicar)
		{
			return;
		}
		
		podeClicar = false;
		
		// ignoretimescale keeps the fade running even if Time.timeScale is 0.
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",1f,
			"to",0f,
			"time",tempoFade,
			"easetype",iTween.EaseType.linear,
			"onupdate","MudandoAlphaDown",
			"oncompletetarget",gameObject,
			"oncomplete","MudandoMenuInicio",
			"oncompleteparams", novaPosicaoMenu,
			"ignoretimescale", true
			));
		
		iTween.ValueTo(gameObject,iTween.Hash(
			"delay", tempoFade,
			"from",0f,
			"to",1f,
			"time",2f*tempoFade,
			"easetype",iTween.EaseType.linear,
			"onupdate","MudandoAlphaUp",
			"oncompletetarget",gameObject,
			"oncomplete","MudandoMenuFinal",
			"ignoretimescale", true
			));
	}
	
	void MudandoAlphaDown(float novoAlpha)
	{
		guiAlpha = novoAlpha;
	}
	
	void MudandoAlphaUp(float novoAlpha)
	{
		guiAlpha = novoAlpha;
	}
	
	/// <summary>
	/// Receives the target screen through oncompleteparams, so the switch happens while the GUI is
	/// fully transparent.
	/// </summary>
	void MudandoMenuInicio(int novaPosicaoMenu)
	{
		posicaoMenuAtual = novaPosicaoMenu;
	}
	
	/// <summary>
	/// Called when the fade-in ends, which re-enables every button guarded by podeClicar.
	/// </summary>
	void MudandoMenuFinal()
	{
		podeClicar = true;
	}
	
	/// <summary>
	/// Runs on every client and locally on the host; the one-second Invoke leaves the loading
	/// screen visible before the scene loads. Network messages wait, as in LoadLevelPosterior, until
	/// the match scene turns them back on.
	/// </summary>
	[RPC] void IniciandoJogo(int qualEstadio, int playerID)
	{
		Network.SetSendingEnabled (0, false);
		Network.isMessageQueueRunning = false;
		// Stored in the static field, so the match scene can read which player this peer is.
		multiplayerID = playerID;
		LightCycleManagerMultiplayer.stadiumSelected = qualEstadio;
		posicaoMenuAtual = 900;
		jaComecouJogo = true;
		Invoke("CarregarFinal", 1);
	}
	void CarregarFinal()
	{
		LoadingScreen.CarregarCenaDiferente(cenaMultiplayer);
	}
	
	/// <summary>
	/// Does what IniciandoJogo does, but loads the named level at once and sets the network level
	/// prefix first, so network views in the new level carry that prefix.
	/// </summary>
	[RPC] void LoadLevelPosterior(string level, int levelPrefix, int qualEstadio, int playerID)
	{
		Network.SetSendingEnabled (0, false);
		Network.isMessageQueueRunning = false;
		multiplayerID = playerID;
		LightCycleManagerMultiplayer.stadiumSelected = qualEstadio;
		posicaoMenuAtual = 900;
		jaComecouJogo = true;
		Network.SetLevelPrefix (levelPrefix);
		Application.LoadLevel (level);
	}
	
	/// <summary>
	/// Unity calls this after InitializeServer succeeds. Only an online host registers with the
	/// MasterServer and starts the connection test; a local host skips both.
	/// </summary>
	void OnServerInitialized()
	{
		if(multiplayerOnline)
		{
			MasterServer.RegisterHost(gameTypeName, nomeSalaServidor, string.Empty);
			testeConexao = Network.TestConnection();
			testandoConexao = true;
		}
	}
	
	/// <summary>
	/// Unity calls this on a client once a connection succeeds, by either the online Join or the
	/// local Connect path.
	/// </summary>
	void OnConnectedToServer()
	{
		//Se conectou, o campo de baixo muda para o botao de checar a conexao
		posicaoMenuAtual = 746;
	}
	
	#region Singleton
	/// <summary>
	/// Awake overwrites this, so if several menus exist, the one that woke last is returned.
	/// </summary>
	private static MenuInicial instance;
	public static MenuInicial Instance
	{
		get { return instance; }
	}
	#endregion
}
