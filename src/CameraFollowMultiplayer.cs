/*
 * Makes the camera it sits on follow a networked bike with iTween once CriouPersonagem has
 * supplied that bike's camera point and model; until then Update returns at once.
 */
using UnityEngine;

public class CameraFollowMultiplayer : MonoBehaviour 
{
	private GameObject posCamera;
	private GameObject moto;
	bool fuiCriado;
	
	void Start()
	{
		fuiCriado = false;
	}
	
	public void CriouPersonagem(GameObject quem)
	{
		posCamera = quem.GetComponent<BikePlayerMultiplayer>().posCamera;
		moto = quem.GetComponent<BikePlayerMultiplayer>().objMoto;
		fuiCriado = true;
	}

	void Update()
	{
		if(!fuiCriado) return;
		iTween.MoveUpdate(gameObject, iTween.Hash("position", posCamera.transform.position, "time", 2f));
		iTween.LookUpdate(gameObject, iTween.Hash("looktarget", moto.transform.position, "time", 10f));
	}
}
