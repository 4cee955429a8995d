/*
 * Keeps the first instance alive across scene loads and destroys later duplicates, and can let the
 * app keep running in the background.
 */
using UnityEngine;

public class ImortalidadePrincipal : MonoBehaviour
{
	public bool runInBackground;
	private static ImortalidadePrincipal instance;
	void Awake () {
		if(instance != null){
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		if(runInBackground){
			Application.runInBackground = true;
		}
	}
}
