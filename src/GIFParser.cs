/*
 * Plays an array of textures as an animation on the renderer's main material. InvokeRepeating
 * calls MudandoFrame at 1/velocidadeQuadrosSegundo seconds, which is about 0.033 s at 30 fps. It
 * starts in Start when inicioAutomatico is set or when InicioForcado is called, and ParadaForcada
 * stops it.
 */
using UnityEngine;
public class GIFParser : MonoBehaviour {
	public float velocidadeQuadrosSegundo = 30f;
	public Texture2D[] imagens;
	public bool inicioAutomatico;
	private int posImAt;
	float velocidadeMudanca;
	void Start () {
		posImAt = 0;
		velocidadeMudanca = 1f/velocidadeQuadrosSegundo;
		if(inicioAutomatico){
		InvokeRepeating("MudandoFrame",0,velocidadeMudanca);}
	}
	
	private void MudandoFrame () {
		// Advances before drawing, so the first call shows index 1, and wraps to 0 past the end; a
		// null entry leaves the previous texture showing.
		posImAt ++;
		if(posImAt > imagens.Length - 1){posImAt = 0;}
		if(imagens[posImAt] != null){
		renderer.material.mainTexture = imagens[posImAt];
		}
	}
	
	public void InicioForcado (bool iniciarDoZero, Texture2D[] imagensInternas) {
		imagens = imagensInternas;
		// Cancelling first keeps repeated calls from stacking several schedules.
		CancelInvoke("MudandoFrame");
		if(iniciarDoZero){posImAt = 0;}
		InvokeRepeating("MudandoFrame",0,velocidadeMudanca);
	}

	public void InicioForcado (bool iniciarDoZero) {
		CancelInvoke("MudandoFrame");
		if(iniciarDoZero){posImAt = 0;}
		InvokeRepeating("MudandoFrame",0,velocidadeMudanca);
	}
	
	public void ParadaForcada () {
		CancelInvoke("MudandoFrame");
	}
	
}
