/*
 * Draws a loading overlay and runs scene changes, with the static methods as the entry points. On
 * desktop and web, CarregarCenaDiferente fades the overlay in and then loads the scene, and on the
 * web player it waits for streaming. On mobile it first loads cenaVazia, where
 * LoadingScreenMobileDone starts an async load of the stored scene and shows a progress bar. In
 * the arriving scene LoadingScreenDone calls CarregouCenaAtual, which fades the overlay out and
 * sets cenaPronta. Without an Instance, scenes load directly.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	public float tempoFade = 1f;
	public string cenaVazia;
	public Texture2D imagemLoading;
	public Texture2D progressBar;
	public Texture2D progressBarBackground;
	public bool keepAspectRatio = true;
	public bool ocultarBarra;
	public bool centBarHor = true;
	public Rect rProgressBar;
	public Rect rProgressBackground;
	/// <summary>
	/// False during a transition and true once the fade-out ends, or at once when there is no
	/// Instance.
	/// </summary>
	public static bool cenaPronta;
	public bool streamWebPlayer = true;
	[HideInInspector]
	public string sceneToLoad;
	[HideInInspector]
	public string sceneToLoadMobile;
	private AsyncOperation async;
	private bool cenaCarregada;
	private bool mostrarStatusLoading;
	private bool mostrarBarraLoading;
	private bool mostrarFundoLoading;
	private float guiAlpha;
	private GameObject objetoFilhoGUI;
	private Rect rectFinalProgressBar;
	private Rect rectFinalProgressBarBackground;
	/// <summary>
	/// Assigned in Start, so calls made before Start load directly, and the last LoadingScreen to
	/// start becomes the Instance.
	/// </summary>
	private static LoadingScreen instance;
	public static LoadingScreen Instance{
		get{
			return instance;
		}
	}
	void Start () {
		instance = this;
		mostrarStatusLoading = false;
		mostrarBarraLoading = false;
		if(centBarHor){
			// The centred layout ignores the x of each rect and places it at half the screen width
			// minus half its scaled width.
			rectFinalProgressBar = new Rect(Screen.width/2 - Utils.W(rProgressBar.width)/2,Utils.H(rProgressBar.y),Utils.W(rProgressBar.width),Utils.H(rProgressBar.height));
			rectFinalProgressBarBackground = new Rect(Screen.width/2 - Utils.W(rProgressBackground.width)/2,Utils.H(rProgressBackground.y),Utils.W(rProgressBackground.width),Utils.H(rProgressBackground.height));
		}else{
			rectFinalProgressBar = new Rect(Utils.W(rProgressBar.x),Utils.H(rProgressBar.y),Utils.W(rProgressBar.width),Utils.H(rProgressBar.height));
			rectFinalProgressBarBackground = new Rect(Utils.W(rProgressBackground.x),Utils.H(rProgressBackground.y),Utils.W(rProgressBackground.width),Utils.H(rProgressBackground.height));
		}
	}
	void OnGUI () {
		// A low depth draws this GUI above other OnGUI content.
		GUI.depth = -1000;
		// Nothing is drawn after the fade-out completes.
		if(!cenaCarregada){
			GUI.color = new Color(1,1,1,guiAlpha);
			if(imagemLoading != null){
				if(!keepAspectRatio){
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),imagemLoading);
				}else{
					GUI.DrawTexture(Utils.RectTelaInteiraProporcionalCortando(imagemLoading),imagemLoading);
				}
			}
			// ocultarBarra keeps the image but skips both bars.
			if(ocultarBarra){return;}
			if(progressBarBackground != null){
				if(mostrarFundoLoading){
					GUI.DrawTexture(rectFinalProgressBarBackground,progressBarBackground);
				}
			}
			// While a web stream is pending, the bar width follows stream progress: 0.25 on a 200
			// px bar draws 50 px. The level loads as soon as it becomes loadable.
			if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){
				if(mostrarStatusLoading){
					float tempBarraAt = 0;
					tempBarraAt = Application.GetStreamProgressForLevel(sceneToLoad) * rectFinalProgressBar.width;
					if(progressBar != null){
						GUI.DrawTexture(new Rect(rectFinalProgressBar.x,rectFinalProgressBar.y,tempBarraAt,rectFinalProgressBar.height),progressBar);
					}
					if(Application.CanStreamedLevelBeLoaded(sceneToLoad)){
						mostrarStatusLoading = false;
						Application.LoadLevel(sceneToLoad);
					}
				}else{
					if(progressBar != null){
					GUI.DrawTexture(rectFinalProgressBar,progressBar);
					}
				}
				
			}else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				// On mobile the bar shows only while the async coroutine runs, scaled by
				// async.progress.
				if(mostrarBarraLoading){
					float tempBarraAt = 0;
					tempBarraAt = async.progress * rectFinalProgressBar.width;
					if(progressBar != null){
					GUI.DrawTexture(new Rect(rectFinalProgressBar.x,rectFinalProgressBar.y,tempBarraAt,rectFinalProgressBar.height),progressBar);
					}
				}
			}else{
				// Other platforms draw the bar at full width as a static indicator.
				if(progressBar != null){
				GUI.DrawTexture(rectFinalProgressBar,progressBar);
				}
			}
		}
	}
	
	/// <summary>
	/// iTween calls this when the fade-out finishes.
	/// </summary>
	private void CenaTerminouCarregar () {
		cenaCarregada = true;
		cenaPronta = true;
	}
	
	/// <summary>
	/// iTween calls this when the fade-in finishes, and preferences are saved before leaving the
	/// scene. If a streamed level is not ready, OnGUI polls it instead.
	/// </summary>
	private void CarregandoOutraCena () {
		PlayerPrefs.Save();
		if(streamWebPlayer && (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)){
			if(Application.CanStreamedLevelBeLoaded(sceneToLoad)){
				Application.LoadLevel(sceneToLoad);
			}else{
				mostrarStatusLoading = true;
			}
		}else{
		Application.LoadLevel(sceneToLoad);
		}
	}
	
	/// <summary>
	/// Tweens guiAlpha through MudandoAlpha and calls metodoFinal on this object when done. It
	/// ignores the time scale, so it still runs when Time.timeScale is 0.
	/// </summary>
	private void FadeGUI(float valorInicio,float valorFinal,float tempo,string metodoFinal,float delayAt){
		iTween.ValueTo(this.gameObject,iTween.Hash("delay",delayAt,"from",valorInicio,"to",valorFinal,"time",tempo,"easetype",iTween.EaseType.linear,
		"onupdate","MudandoAlpha","oncompletetarget",this.gameObject,"oncomplete",metodoFinal,"ignoretimescale",true));
	}
	
	private void MudandoAlpha(float novoAlpha){
		guiAlpha = novoAlpha;
	}
	
	private void CarregarCenaDiferenteB (string novaCena) {
		cenaCarregada = false;
		cenaPronta = false;
		sceneToLoad = novaCena;
		mostrarFundoLoading = true;
		FadeGUI(0,1,tempoFade,"CarregandoOutraCena",0);
	}
	
	private void CarregouCenaAtualB () {
		cenaCarregada = false;
		cenaPronta = false;
		mostrarFundoLoading = false;
		// Waits 0.1 s, then fades out over tempoFade + 0.5, which is 1.5 s with the default.
		FadeGUI(1,0,tempoFade + 0.5f,"CenaTerminouCarregar",0.1f);
	}
	
	private void CarregarCenaDiferenteMobile (string novaCena) {
		cenaCarregada = false;
		cenaPronta = false;
		sceneToLoad = novaCena;
		MostrarLoadingReal();
	}
	
	public void MostrarLoadingReal () {
		StartCoroutine(CarregarCenaDiferenteMobileNumerator());
	}
	
	/// <summary>
	/// Shows the bar while LoadLevelAsync runs, then saves preferences before loading the scene by
	/// name.
	/// </summary>
	IEnumerator CarregarCenaDiferenteMobileNumerator () {
		mostrarBarraLoading = true;
		async = Application.LoadLevelAsync(sceneToLoad);
		yield return async;
		PlayerPrefs.Save();
		mostrarBarraLoading = false;
		Application.LoadLevel(sceneToLoad);
	}
	
	public static void CarregarCenaDiferente (string novaCena) {
		if(Instance != null){
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				Instance.sceneToLoadMobile = novaCena;
				// Mobile goes through cenaVazia first, and the real target waits in
				// sceneToLoadMobile.
				Instance.CarregarCenaDiferenteB(Instance.cenaVazia);
			}else{
				Instance.CarregarCenaDiferenteB(novaCena);
			}
		}else{
			PlayerPrefs.Save();
			cenaPronta = false;
			Application.LoadLevel(novaCena);
		}
	}
	
	public static void CarregouCenaAtual () {
		// Restores normal time on arrival in case the previous scene paused it.
		Time.timeScale = 1;
		if(Instance != null){
			Instance.CarregouCenaAtualB();
		}else{
			cenaPronta = true;
		}
	}
	
	public static void CarregouCenaVaziaMobile () {
		// Instance must exist here, since this is called from the intermediate empty scene.
		Instance.CarregarCenaDiferenteMobile(Instance.sceneToLoadMobile);
	}
}
