/*
 * Runs a networked match of up to four players. Start marks every score entry as not alive and
 * shows only the selected stadium. It then resumes network messages and sending for group 0 and
 * network-instantiates the prefab for MenuInicial.multiplayerID at that stadium's posInimigos
 * slot. Each OnGUI call first sets isAlive from whether an object tagged Multiplayer1 to
 * Multiplayer4 exists, then lists the alive players' kills and deaths in their colours;
 * MudandoPlacar updates those counts.
 */
using UnityEngine;

/// <summary>
/// One score entry per player; its index in players matches the tag number minus one, as
/// VerificandoPlayers maps them.
/// </summary>
[System.Serializable]
public class EachPlayerScore
{
	public string name;
	public int id;
	public Color color;
	[HideInInspector] public int kills;
	[HideInInspector] public int deaths;
	/// <summary>
	/// Recomputed on every OnGUI pass by VerificandoPlayers; only alive entries are drawn.
	/// </summary>
	[HideInInspector] public bool isAlive;
}

public class LightCycleManagerMultiplayer : MonoBehaviour 
{
	public string cenaMenu;
	public Estadio[] estadios;
	public BikePlayerMultiplayer playerPrefab1;
	public BikePlayerMultiplayer playerPrefab2;
	public BikePlayerMultiplayer playerPrefab3;
	public BikePlayerMultiplayer playerPrefab4;
	public static int stadiumSelected;
	public EachPlayerScore[] players;

	private Vector3 mousePositionLast;
	private bool desligandoMouse;

	private static LightCycleManagerMultiplayer instance;
	public static LightCycleManagerMultiplayer Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		for(int i = 0; i < players.Length; i++)
		{
			players[i].isAlive = false;
		}
		Time.timeScale = 1;

		for(int i = 0; i < estadios.Length; i++)
		{
			if(i == stadiumSelected)
			{
				estadios[i].gameObject.SetActive(true);
			}
			else
			{
				estadios[i].gameObject.SetActive(false);
			}
		}

		// Turns message processing back on and enables sending for group 0, the group the player
		// is instantiated in below.
		Network.isMessageQueueRunning = true; 
		Network.SetSendingEnabled(0, true);
		// An ID outside 0 to 3 instantiates nothing for this client.
		switch(MenuInicial.multiplayerID)
		{
		case 0: Network.Instantiate(playerPrefab1, estadios[stadiumSelected].posInimigos[0].position,  estadios[stadiumSelected].posInimigos[0].rotation, 0);break;
		case 1: Network.Instantiate(playerPrefab2, estadios[stadiumSelected].posInimigos[1].position,  estadios[stadiumSelected].posInimigos[1].rotation, 0);break;
		case 2: Network.Instantiate(playerPrefab3, estadios[stadiumSelected].posInimigos[2].position,  estadios[stadiumSelected].posInimigos[2].rotation, 0);break;
		case 3: Network.Instantiate(playerPrefab4, estadios[stadiumSelected].posInimigos[3].position,  estadios[stadiumSelected].posInimigos[3].rotation, 0);break;
		}
	}

	void Update()
	{
		DesligandoMouseParado();
	}

	private void DesligandoMouseParado()
	{
		if(Input.mousePosition != mousePositionLast)
		{
			CancelInvoke("DesligarMouse");
			Screen.showCursor = true;
			desligandoMouse = false;
		}
		else
		{
			if(!desligandoMouse)
			{
				Invoke("DesligarMouse", 1f);
			}
			desligandoMouse = true;
		}
		mousePositionLast = Input.mousePosition;
	}

	private void DesligarMouse()
	{
		Screen.showCursor = false;
	}

	void OnGUI()
	{
		Opcoes();
		Pontuacao();
	}

	private void Opcoes()
	{
		if( GUI.Button (new Rect(20,20,200,50), "Menu", Utils.skinEspecial.button) )
		{
			SoundManager.Botao();
			LoadingScreen.CarregarCenaDiferente(cenaMenu);
		}
	}

	private void Pontuacao()
	{
		VerificandoPlayers();
		int fontSize = Utils.skinEspecial.customStyles[0].fontSize;
		Utils.skinEspecial.customStyles[0].fontSize = 18;
		Color cor = Utils.skinEspecial.customStyles[0].normal.textColor;
		
		float auxHeight = Utils.H(20);

		// Alive rows stack 30 pixels apart from Utils.H(20), so a missing player leaves no gap;
		// the style's colour is set to that player's colour before each row.
		for(int i = 0; i < players.Length; i++)
		{
			if(players[i].isAlive)
			{
				if(i == 0)
				{
					Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
				}
				if(i == 1)
				{
					Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
				}
				if(i == 2)
				{
					Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
				}
				if(i == 3)
				{
					Utils.skinEspecial.customStyles[0].normal.textColor = players[i].color;
				}

				GUI.Label(new Rect(Screen.width - 400, auxHeight, 400, 25), players[i].name + " - Kills: " + players[i].kills + " Deaths: " + players[i].deaths , Utils.skinEspecial.customStyles[0]);
				auxHeight += 30;
			}
		}
		

		// The custom style is shared, so its size and colour are restored after drawing.
		Utils.skinEspecial.customStyles[0].fontSize = fontSize;
		Utils.skinEspecial.customStyles[0].normal.textColor = cor;
	}

	/// <summary>
	/// Needs at least four entries in players, mapping tags Multiplayer1 to Multiplayer4 onto
	/// indexes 0 to 3.
	/// </summary>
	private void VerificandoPlayers()
	{
		GameObject auxObj = GameObject.FindGameObjectWithTag("Multiplayer1");
		if(auxObj == null)
		{
			players[0].isAlive = false;
		}
		else
		{
			players[0].isAlive = true;
		}

		auxObj = GameObject.FindGameObjectWithTag("Multiplayer2");
		if(auxObj == null)
		{
			players[1].isAlive = false;
		}
		else
		{
			players[1].isAlive = true;
		}

		auxObj = GameObject.FindGameObjectWithTag("Multiplayer3");
		if(auxObj == null)
		{
			players[2].isAlive = false;
		}
		else
		{
			players[2].isAlive = true;
		}

		auxObj = GameObject.FindGameObjectWithTag("Multiplayer4");
		if(auxObj == null)
		{
			players[3].isAlive = false;
		}
		else
		{
			players[3].isAlive = true;
		}
	}

	/// <summary>
	/// Both arguments are indexes into players; when they are equal, that entry gains both a kill
	/// and a death.
	/// </summary>
	public void MudandoPlacar(int quemMatou, int quemMorreu)
	{
		players[quemMatou].kills++;
		players[quemMorreu].deaths++;
	}
}
