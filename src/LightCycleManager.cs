/*
 * Runs a single-player match. Start shows only the stadium at the static stadiumSelected, spawns
 * numberOfEnemies EnemyAI copies at its enemy slots, and places BikePlayer and the main camera at
 * the start. Each frame it hides a still mouse after one second and lets Space toggle the Oculus
 * object on Windows platforms. OnGUI draws Menu and Restart buttons and the kills/deaths line that
 * Pontuacao(int, int) updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightCycleManager : MonoBehaviour 
{
	public string cenaMenu;
	public Estadio[] estadios;
	public EnemyAI enemyPrefab;
	/// <summary>
	/// Static, so a value chosen before the scene loads is still there when Start reads it; it must
	/// be a valid index into estadios.
	/// </summary>
	public static int stadiumSelected;
	/// <summary>
	/// Must not exceed the selected stadium's posInimigos length, since enemy i spawns at slot i;
	/// zero spawns none.
	/// </summary>
	public static int numberOfEnemies;
	[HideInInspector] public List<EnemyAI> inimigos;

	private Vector3 mousePositionLast;
	private bool desligandoMouse;

	private bool ganhouAPartida;
	public GameObject objOculusRift;
	private bool oculusOn = false;
	[HideInInspector] public bool acabouJogo;
	[HideInInspector] public int kills = 0;
	[HideInInspector] public int deaths = 0;

	private static LightCycleManager instance;
	public static LightCycleManager Instance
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
		kills = 0;
		deaths = 0;
		Time.timeScale = 1;
		acabouJogo = false;
		inimigos = new List<EnemyAI>();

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
		
		for(int i = 0; i < numberOfEnemies; i++)
		{
			inimigos.Add(Instantiate(enemyPrefab, estadios[stadiumSelected].posInimigos[i].transform.position, estadios[stadiumSelected].posInimigos[i].transform.rotation) as EnemyAI);
		}

		BikePlayer.Instance.transform.position = estadios[stadiumSelected].posJogador.transform.position;
		BikePlayer.Instance.transform.rotation = estadios[stadiumSelected].posJogador.transform.rotation;
		Camera.main.transform.position = BikePlayer.Instance.GetComponent<CameraFollow>().posCamera.transform.position;
		Camera.main.transform.rotation = BikePlayer.Instance.GetComponent<CameraFollow>().posCamera.transform.rotation;

	}

	void Update()
	{
		DesligandoMouseParado();
		if(oculusOn)
		{
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if(Input.GetKeyDown(KeyCode.Space))
				{
					oculusOn = false;
					objOculusRift.SetActive(false);
				}
			}
		}
		else
		{
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if(Input.GetKeyDown(KeyCode.Space))
				{
					oculusOn = true;
					objOculusRift.SetActive(true);
				}
			}
		}
	}

	private void DesligandoMouseParado()
	{
		// Any movement cancels a pending hide. While the mouse stays still, desligandoMouse lets
		// only the first still frame schedule DesligarMouse, so the cursor hides one second after
		// motion stops.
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
		if( GUI.Button (new Rect(20,90,200,50), "Restart", Utils.skinEspecial.button) )
		{
			SoundManager.Botao();
			// Restart reloads the current scene through the loading screen, so a new manager's
			// Start resets the scores.
			LoadingScreen.CarregarCenaDiferente(Application.loadedLevelName);
		}
	}

	private void Pontuacao()
	{
		// The skin is shared, so the font size and text colour are saved here and restored after drawing.
		int fontSize = Utils.skinEspecial.label.fontSize;
		Utils.skinEspecial.label.fontSize = 18;
		Color cor = Utils.skinEspecial.label.normal.textColor;
		Utils.skinEspecial.label.normal.textColor = Color.green;
		
		float auxHeight = Utils.H(20);

		// The 400-wide label starts 200 left of centre, so it is centred; on a 1280-pixel screen x
		// is 440.
		GUI.Label(new Rect((Screen.width / 2) - 200, auxHeight, 400, 25), "Kills: " + kills + " Deaths: " + deaths, Utils.skinEspecial.label);
		
		Utils.skinEspecial.label.fontSize = fontSize;
		Utils.skinEspecial.label.normal.textColor = cor;
	}

	/// <summary>
	/// Adds the given counts; EnemyAI calls it with (1, 0) when it is destroyed.
	/// </summary>
	public void Pontuacao(int kill, int death)
	{
		kills += kill;
		deaths += death;
	}
}
