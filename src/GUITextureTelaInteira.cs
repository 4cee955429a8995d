/*
 * Sizes this object's GUITexture to the screen, either cropping through Utils to keep the
 * texture's proportions or stretching to Screen.width × Screen.height, and can snap the position
 * to zero. Inicializando runs on Awake when calcularOnAwake is set. FixedUpdate repeats it while
 * updatePosition is set, so the size follows screen changes.
 */
using UnityEngine;

public class GUITextureTelaInteira : MonoBehaviour
{
	public bool calcularOnAwake;
	public bool zeroPosition;
	public bool updatePosition;
	public bool retainProportion = true;
	
	public GUITextureTelaInteira(bool zeroPosition1, bool updatePosition1,bool retainProportion1){
		this.zeroPosition = zeroPosition1;
		this.updatePosition = updatePosition1;
		this.retainProportion = retainProportion1;
	}
	
	void Awake(){
		if(calcularOnAwake){
			Inicializando();
		}
	}
	
	public void Inicializando () {
		if(zeroPosition){
			transform.position = Vector3.zero;
		}
		if(retainProportion){
		GetComponent<GUITexture>().pixelInset = Utils.RectTelaInteiraProporcionalCortando(GetComponent<GUITexture>().texture);
		}else{
		GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);
		}
	}
	
	void FixedUpdate(){
		if(updatePosition){
			Inicializando();
			if(zeroPosition){
				transform.position = Vector3.zero;
			}
		}
	}
}
