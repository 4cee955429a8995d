// The host's part: builds in code the objects of each scene, with the field values a scene file
// would give them, and blank placeholder art.
using System;
using System.Linq;
using UnityEngine;

public static class Cenas
{
	public static void Registrar()
	{
		Engine.Cena("Colaboradores", Colaboradores);
		Engine.Cena("Menu", Menu);
		Engine.Cena("SinglePlayer", SinglePlayer);
		Engine.Cena("Splitscreen", Splitscreen);
		Engine.Cena("Multiplayer", Multiplayer);
		Engine.Cena("Creditos", Creditos);
		// Its name must match the cenaVazia that Colaboradores gives LoadingScreen.
		Engine.Cena("Vazia", () => Add<LoadingScreenMobileDone>(Obj("LoadingScreenMobileDone")));
		Engine.Cena("Estadios", Estadios);
	}

	static GameObject Obj(string nome, float x = 0, float y = 0, float z = 0, GameObject pai = null, float rotY = 0)
	{
		GameObject go = new GameObject(nome);
		// The parent goes first. The parent setter keeps the world position, so the offsets set
		// next are taken relative to pai.
		if (pai != null) go.transform.parent = pai.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localEulerAngles = new Vector3(0, rotY, 0);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> campos = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// Inside a scene build, Awake waits until the whole scene exists, so these values are in
		// place before it runs.
		if (campos != null) campos(c);
		return c;
	}

	static Texture2D Tex(string nome, int w = 256, int h = 256) { return new Texture2D(w, h) { name = nome }; }

	static GameObject Camera(string nome, bool principal = true)
	{
		GameObject cam = Obj(nome, 0, 3, -30);
		// Camera.main gives the first active object with this tag, so a second camera in a scene
		// passes false.
		if (principal) cam.tag = "MainCamera";
		Add<Camera>(cam);
		return cam;
	}

	static void Pronto() { Add<LoadingScreenDone>(Obj("LoadingScreenDone")); }

	static void Colaboradores()
	{
		GameObject loader = Obj("Loader");
		Add<ImortalidadePrincipal>(loader, c => c.runInBackground = true);
		Add<LoadingScreen>(loader, c =>
		{
			c.cenaVazia = "Vazia";
			c.imagemLoading = Tex("Loading", 1920, 1080);
			c.progressBar = Tex("Barra", 400, 20);
			c.progressBarBackground = Tex("FundoBarra", 400, 20);
			c.rProgressBar = c.rProgressBackground = new Rect(0, 640, 400, 20);
		});
		GUISkin skin = new GUISkin();
		skin.label.normal.textColor = Color.white;
		Add<Utils>(loader, c => c.skin = skin);
		Add<SoundManager>(loader, c => c.somBotao = new AudioClip { name = "Botao" });
		Add<Imortalidade>(Obj("Musica"));
		Add<Colaboradores>(Obj("Colaboradores"), c =>
		{
			c.telas = new[]
			{
				new TelasEspeciais { name = "Estudio", textura = Tex("Estudio", 1024, 768), telaInteira = true, proporcional = true },
				new TelasEspeciais { name = "Parceiro", textura = Tex("Parceiro", 512, 256) },
			};
			c.skipOnClick = true;
			c.sceneToLoad = "Menu";
		});
	}

	static void Menu()
	{
		Add<OnTouchDown>(Camera("Main Camera"));
		GameObject menu = Obj("Menu");
		Add<MenuInicial>(menu, m =>
		{
			// Four, as many as the bikes and player scores that Multiplayer builds.
			m.numeroPlayersNoServer = 4;
			m.estadioImage = new[] { Tex("Estadio0"), Tex("Estadio1") };
			m.logo = Tex("Logo", 512, 233);
			m.menuBackground = Tex("FundoMenu", 1280, 720);
			m.cenaSinglePlayer = "SinglePlayer";
			m.cenaMultiplayer = "Multiplayer";
			m.cenaSplitScreen = "Splitscreen";
			m.cenaCreditos = "Creditos";
			m.lCnStadiuns = 2;
			m.lCnEnemies = 3;
			m.usarFadeTransicao = true;
		});
		Add<NetworkView>(menu);
		GameObject anim = Obj("Animacao", 0, 3, -20);
		Add<Renderer>(anim);
		Add<GIFParser>(anim, g =>
		{
			g.velocidadeQuadrosSegundo = 10;
			g.imagens = new[] { Tex("Quadro0"), Tex("Quadro1"), Tex("Quadro2") };
			g.inicioAutomatico = true;
		});
		Pronto();
	}

	/// <summary>Two arenas; arena i has its spawn points (i + 1) times as far from the centre.</summary>
	static Estadio[] Arenas()
	{
		Estadio[] lista = new Estadio[2];
		for (int i = 0; i < lista.Length; i++)
		{
			GameObject e = Obj("Estadio" + i);
			// k scales the layout. Arena 1 (k = 2) has posJogador at z = -40, enemies at x = -30,
			// -10, 10 and 30 with z = 40, and the sign at z = 80.
			float k = i + 1;
			lista[i] = Add<Estadio>(e, c =>
			{
				c.posJogador = Obj("PosJogador", 0, 0, -20 * k, e).transform;
				// Enemy spawns are turned 180 degrees, so they face the player's side.
				c.posInimigos = Enumerable.Range(0, 4).Select(j => Obj("PosInimigo" + j, (j - 1.5f) * 10 * k, 0, 20 * k, e, 180).transform).ToArray();
				c.posMultiplayers = Enumerable.Range(0, 4).Select(j => Obj("PosMultiplayer" + j, (j - 1.5f) * 10 * k, 0, -10 * k, e).transform).ToArray();
			});
			Add<CameraFacingBillboard>(Obj("Placa", 0, 5, 40 * k, e));
		}
		return lista;
	}

	/// <summary>A bike's children: Moto, Camera Pos, Esquerdo, Direito and Rastro (with the bike's tag).</summary>
	static GameObject[] Moto(GameObject bike)
	{
		Add<Rigidbody>(bike);
		// Callers read these by index: 0 Moto, 1 Camera Pos, 2 Esquerdo, 3 Direito, 4 Rastro.
		GameObject[] f = { Obj("Moto", 0, 0, 0, bike), Obj("Camera Pos", 0, 3, -6, bike), Obj("Esquerdo", -3, 0, 0, bike), Obj("Direito", 3, 0, 0, bike), Obj("Rastro", 0, 0, -1, bike) };
		// The tag is copied now, so a caller that tags the bike must do it before this call.
		f[4].tag = bike.tag;
		return f;
	}

	static GameObject Jogador()
	{
		GameObject p = Obj("Player");
		GameObject[] f = Moto(p);
		Add<TrailHit>(f[4]);
		Add<BikePlayer>(p, b => { b.objMoto = f[0]; b.lEsquerdo = f[2].transform; b.lDireito = f[3].transform; });
		Add<CameraFollow>(p, c => { c.posCamera = f[1]; c.moto = f[0]; });
		return p;
	}

	static void SinglePlayer()
	{
		Camera("Main Camera");
		Estadio[] estadios = Arenas();
		Jogador();
		GameObject inimigo = Obj("Enemy");
		Add<Rigidbody>(inimigo);
		GameObject moto = Obj("Moto", 0, 0, 0, inimigo), faiscas = Obj("Sparks", 0, 0, -1, inimigo);
		Add<TrailHit>(Obj("Rastro", 0, 0, -1, inimigo));
		GameObject explosao = Obj("Explosao");
		EnemyAI ai = Add<EnemyAI>(inimigo, a =>
		{
			a.objMoto = moto;
			a.partDestruicao = explosao;
			a.objSparks = faiscas;
			a.somDestruicao = new AudioClip { name = "Explosao" };
		});
		// Both leave the scene as templates. They are never updated or awoken until cloned, and
		// they are found by name.
		Engine.Prefab(inimigo);
		Engine.Prefab(explosao);
		GameObject oculus = Obj("OculusRift");
		oculus.SetActive(false);
		Add<LightCycleManager>(Obj("Manager"), m => { m.cenaMenu = "Menu"; m.estadios = estadios; m.enemyPrefab = ai; m.objOculusRift = oculus; });
		Pronto();
	}

	static void Splitscreen()
	{
		// Only Camera1 is tagged MainCamera; Camera2 is reached through CameraFollow.camera.
		GameObject[] cameras = { Camera("Camera1"), Camera("Camera2", false) };
		Estadio[] estadios = Arenas();
		for (int i = 0; i < 2; i++)
		{
			GameObject b = Obj("Player" + (i + 1));
			// Tagged Player1 or Player2 before Moto, which copies the tag to Rastro.
			b.tag = b.name;
			// Player i starts on posMultiplayers[i] of the first arena only.
			b.transform.position = estadios[0].posMultiplayers[i].position;
			GameObject[] f = Moto(b);
			Add<TrailHitSplitscreen>(f[4]);
			bool primeiro = i == 0;
			Add<BikePlayerSplitScreen>(b, s => { s.objMoto = f[0]; s.lEsquerdo = f[2].transform; s.lDireito = f[3].transform; s.player1 = primeiro; });
			GameObject cam = cameras[i];
			Add<CameraFollow>(b, c => { c.camera = cam; c.posCamera = f[1]; c.moto = f[0]; });
		}
		Add<LightCycleManagerSplitscreen>(Obj("Manager"), m => { m.cenaMenu = "Menu"; m.estadios = estadios; });
		Pronto();
	}

	static void Multiplayer()
	{
		Add<CameraFollowMultiplayer>(Camera("Main Camera"));
		Estadio[] estadios = Arenas();
		// Index j of cores goes with player id j.
		Color[] cores = { Color.green, Color.red, new Color(0, 0, 1), new Color(1, 1, 0) };
		BikePlayerMultiplayer[] prefabs = new BikePlayerMultiplayer[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Obj("Multiplayer" + (i + 1));
			b.tag = b.name;
			GameObject[] f = Moto(b);
			Add<NetworkView>(b);
			Add<TrailHitMultiplayer>(f[4]);
			Add<NetworkView>(f[4]);
			prefabs[i] = Add<BikePlayerMultiplayer>(b, s => { s.objMoto = f[0]; s.posCamera = f[1]; s.lEsquerdo = f[2].transform; s.lDireito = f[3].transform; });
			// The bike leaves the scene only once fully built. The manager keeps the four
			// BikePlayerMultiplayer as templates.
			Engine.Prefab(b);
		}
		Add<LightCycleManagerMultiplayer>(Obj("Manager"), m =>
		{
			m.cenaMenu = "Menu";
			m.estadios = estadios;
			m.playerPrefab1 = prefabs[0]; m.playerPrefab2 = prefabs[1]; m.playerPrefab3 = prefabs[2]; m.playerPrefab4 = prefabs[3];
			m.players = Enumerable.Range(0, 4).Select(j => new EachPlayerScore { name = "Player " + (j + 1), id = j, color = cores[j] }).ToArray();
		});
		GameObject eventos = Obj("Eventos");
		Add<NetworkViewEvents>(eventos, e => e.cenaMenu = "Menu");
		Add<NetworkView>(eventos);
		Pronto();
	}

	static void Creditos()
	{
		Add<CreditosFinais>(Obj("Creditos"), c => c.cenaMenu = "Menu");
		GameObject fundo = Obj("Fundo", 3, 2, 1);
		Add<GUITexture>(fundo, g => g.texture = Tex("FundoCreditos", 1920, 1080));
		Add<GUITextureTelaInteira>(fundo, t => { t.calcularOnAwake = true; t.zeroPosition = true; t.retainProportion = true; });
		Pronto();
	}

	static void Estadios()
	{
		Camera("Main Camera");
		GameObject jogador = Jogador();
		Estadio[] estadios = Arenas();
		Add<StadiumSwitch>(Obj("StadiumSwitch"), s => { s.objPlayer = jogador; s.estadios = estadios.Select(e => e.gameObject).ToArray(); });
		Pronto();
	}
}
