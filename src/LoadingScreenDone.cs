/*
 * On Awake tells LoadingScreen the scene has loaded, starting the fade-out.
 */
using UnityEngine;

public class LoadingScreenDone : MonoBehaviour
{

	void Awake () {
		LoadingScreen.CarregouCenaAtual();
	}
}
