/*
 * On Android and iOS, this casts a ray through the camera from each touch that begins this frame.
 * It sends OnMouseDown to the nearest hit object, so touches act like mouse clicks. The camera
 * defaults to Camera.main, and other platforms do nothing here.
 */
using UnityEngine;

public class OnTouchDown : MonoBehaviour
{
	public Camera cameraPrincipal;
	void Start () {
		if(cameraPrincipal == null){
			cameraPrincipal = Camera.main;
		}
	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			if(Input.touchCount > 0){
				for(int i = 0;i<Input.touchCount;i++){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						RaycastHit hit = new RaycastHit();
						Ray ray = cameraPrincipal.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast(ray, out hit)){
						hit.transform.gameObject.SendMessage("OnMouseDown",SendMessageOptions.DontRequireReceiver);
					}
					}
				}
			}
		}
	}
}
