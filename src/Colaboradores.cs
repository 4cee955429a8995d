/*
 * Shows a timed sequence of full-screen or centred GUITexture screens, then loads sceneToLoad
 * through LoadingScreen. Start builds one transparent GUITexture object per entry in telas and
 * schedules its fade-in and fade-out with iTween, with delays chosen so the screens play one after
 * another. Start also schedules PassandoLevel for the moment the last screen has faded out. If
 * skipOnClick is set, Update watches for a touch on mobile or Fire1 elsewhere. On that input it
 * cancels the schedule, fades every screen out and loads the scene after one fade.
 */
using System;
using UnityEngine;

public class Colaboradores : MonoBehaviour {
	public float tempoFade = 0.4f;
	public float tempoAtivo = 3.2f;
	public string sceneToLoad = string.Empty;
	public bool skipOnClick;
	/// <summary>
	/// Screens play in array order, and an empty array makes Start load sceneToLoad at once.
	/// </summary>
	public TelasEspeciais[] telas = new TelasEspeciais[0];
	/// <summary>
	/// Set once a skip begins, so further clicks do not restart the fade-out or reschedule the
	/// load.
	/// </summary>
	private bool estaPassandoForcado;
	private bool dataErrada;
	void Start () {
		dataErrada = false;
		if(dataErrada){return;}
		if(telas.Length>0){
			this.estaPassandoForcado = false;
			for(int i = 0;i<telas.Length;i++){
				telas[i].objeto = new GameObject();
				telas[i].objeto.transform.localScale = new Vector3(0,0,1);
				telas[i].objeto.AddComponent<GUITexture>();
				GUITexture guiTempColab = telas[i].objeto.GetComponent<GUITexture>();
				guiTempColab.texture = telas[i].textura;
				guiTempColab.pixelInset = new Rect(0,0,Screen.width,Screen.height);
				// Each screen starts fully transparent and keeps its colour, so only the fades
				// make it visible.
				guiTempColab.color = new Color(guiTempColab.color.r,guiTempColab.color.g,guiTempColab.color.b,0);
				if(telas[i].telaInteira){
					GUITextureTelaInteira tempScriptTelaInteira = telas[i].objeto.AddComponent<GUITextureTelaInteira>();
					tempScriptTelaInteira.zeroPosition = true;
					if(telas[i].proporcional){
						tempScriptTelaInteira.retainProportion = true;
					}else{
						tempScriptTelaInteira.retainProportion = false;
					}
					if(telas[i].updatePosition){
						tempScriptTelaInteira.updatePosition = true;
					}else{
						tempScriptTelaInteira.updatePosition = false;
					}
					tempScriptTelaInteira.Inicializando();
				}else{
					// A screen that is not full-screen is centred horizontally with width Utils.W
					// of the texture width, and Utils.RectTamanhoCorreto sets the rest with
					// vertical centring.
					guiTempColab.pixelInset = Utils.RectTamanhoCorreto(new Rect(Screen.width/2-Utils.W(telas[i].textura.width)/2,0,Utils.W(telas[i].textura.width),0),telas[i].textura,true,PosicoesRect.centralizadoVertical);
				}
				// Each screen takes one slot of tempoAtivo + 2·tempoFade, which is 4.0 s with the
				// defaults, so screen i=1 starts fading in to half alpha at 4.0 s.
				iTween.FadeTo(telas[i].objeto,iTween.Hash("a",0.5f,"delay",i * (tempoAtivo + tempoFade * 2f),"time",tempoFade));
				// The delay equals the slot start plus tempoAtivo + tempoFade, so with the
				// defaults screen 1 fades out from 7.6 s to 8.0 s, the end of its slot.
				iTween.FadeTo(telas[i].objeto,iTween.Hash("a",0,"delay",(i+1) * (tempoAtivo + tempoFade) + (i) * tempoFade,"time",tempoFade));
			}
			// Loads once every slot has passed, for example at 12 s with three screens and the
			// default times.
			this.Invoke("PassandoLevel",telas.Length*(tempoFade*2f+tempoAtivo));
		}else{
		LoadingScreen.CarregarCenaDiferente(sceneToLoad);
		}
	}
	
	void Update () {
		if(dataErrada){return;}
		PassarColaboradores();
	}

	private void PassarColaboradores () {
		if(dataErrada){return;}
		// Skipping is ignored when disabled or when a skip is already under way.
		if(!skipOnClick || this.estaPassandoForcado){
			return;
		}else{
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				if(Input.touchCount>0){
					if(Input.GetTouch(0).phase == TouchPhase.Began){
						// Cancels the pending load and running tweens, then fades all screens out
						// from their current alpha and loads after one fade time.
						this.CancelInvoke("PassandoLevel");
						iTween.Stop(this.gameObject);
						for(int i = 0;i<telas.Length;i++){
							iTween.Stop(telas[i].objeto);
							iTween.FadeTo(telas[i].objeto,iTween.Hash("a",0,"time",tempoFade));
						}
						this.Invoke("PassandoLevel",tempoFade);
						this.estaPassandoForcado = true;
						return;
					}
						
				}
			}else{
				// On non-mobile platforms the Fire1 button triggers the same skip.
				if(Input.GetButtonDown("Fire1")){
						this.CancelInvoke("PassandoLevel");
						iTween.Stop(this.gameObject);
						for(int i = 0;i<telas.Length;i++){
							iTween.Stop(telas[i].objeto);
							iTween.FadeTo(telas[i].objeto,iTween.Hash("a",0,"time",tempoFade));
						}
						this.Invoke("PassandoLevel",tempoFade);
						this.estaPassandoForcado = true;
						return;
				}
			}
		}
	}
	
	/// <summary>
	/// Called by name through Invoke, either at the end of the sequence or after a skip fade.
	/// </summary>
	private void PassandoLevel () {
		if(dataErrada){return;}
		LoadingScreen.CarregarCenaDiferente(sceneToLoad);
	}
}

/// <summary>
/// Inspector settings for one screen; objeto is created at runtime by Colaboradores.Start.
/// </summary>
[Serializable]
public class TelasEspeciais
{
	public string name = string.Empty;
	[HideInInspector]
	public GameObject objeto;
	public Texture2D textura;
	public bool telaInteira;
	public bool proporcional;
	public bool updatePosition;
}
