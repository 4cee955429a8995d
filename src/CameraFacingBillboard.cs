/*
 * Each frame turns this object to face back along the camera's view and match its up, defaulting
 * to Camera.main.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public Camera cameraAtual;
	void Start()
	{
		if (cameraAtual == null)
		{
			cameraAtual = Camera.main;
		}
	}
	
	
	void Update(){
		transform.LookAt(transform.position + cameraAtual.transform.rotation * Vector3.back,
		cameraAtual.transform.rotation * Vector3.up);
	}
}
