/*
 * Each frame eases the camera toward posCamera over 2 seconds and turns it toward moto over 10
 * seconds with iTween, falling back to the main camera when none is assigned.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public GameObject camera;
	public GameObject posCamera;
	public GameObject moto;
	void Start()
	{
		if(camera == null)
		{
			camera = Camera.main.gameObject;
		}
	}

	void Update()
	{
		iTween.MoveUpdate(camera, iTween.Hash("position", posCamera.transform.position, "time", 2f));
		iTween.LookUpdate(camera, iTween.Hash("looktarget", moto.transform.position, "time", 10f));
	}
}
