/*
 * On Awake starts LoadingScreen's mobile async load of the stored target scene.
 */
using UnityEngine;

public class LoadingScreenMobileDone : MonoBehaviour
{

	void Awake () {
		LoadingScreen.CarregouCenaVaziaMobile();
	}
}
