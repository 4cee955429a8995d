/*
 * Drives one networked light-cycle bike with Rigidbody physics, taking input only on the bike
 * whose tag matches the local MenuInicial.multiplayerID. FixedUpdate turns input into yaw and a
 * clamped velocity change while grounded, always adds manual gravity, then clears grounded for
 * OnCollisionStay to set again through a downward linecast. Update respawns the bike at its
 * stadium's posMultiplayers slot once acabeiDeMorrer is raised, and it keeps only yaw in the
 * rotation. OnNetworkInstantiate places the local player's bike at its posInimigos slot and hands
 * it to the main camera's CameraFollowMultiplayer.
 */
using UnityEngine;

public class BikePlayerMultiplayer : MonoBehaviour 
{
	public GameObject objMoto;
	public GameObject posCamera;
	public Transform lEsquerdo;
	public Transform lDireito;
	public float modRot = 100;
	public float speed = 10.0f;
	
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	
	bool grounded;

	/// <summary>
	/// Raised from outside this class; the next Update respawns the bike and lowers the flag, so
	/// each raise gives one respawn.
	/// </summary>
	[HideInInspector] public bool acabeiDeMorrer = false;
	
	/// <summary>
	/// Overwritten in each Awake, so with several bikes in the scene it refers to the last one
	/// awoken.
	/// </summary>
	private static BikePlayerMultiplayer instance;
	public static BikePlayerMultiplayer Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		acabeiDeMorrer = false;
	}

	void Update()
	{
		if(acabeiDeMorrer)
		{
			Respawn();
			acabeiDeMorrer = false;
		}
		// Keeps only the yaw, clearing any pitch or roll that collisions introduce, so the body
		// cannot tip over.
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
	}

	void FixedUpdate () 
    {
		// Player index 0 to 3 pairs with a tag containing 1 to 4, so input moves only the bike
		// this client owns; every bike still receives the gravity below.
		if(MenuInicial.multiplayerID == 0 && gameObject.tag.Contains("1") ||
			MenuInicial.multiplayerID == 1 && gameObject.tag.Contains("2") ||
			MenuInicial.multiplayerID == 2 && gameObject.tag.Contains("3") ||
			MenuInicial.multiplayerID == 3 && gameObject.tag.Contains("4"))
		{
	        if (grounded) 
	        {
				// Yaw rate in degrees per second: with full right input and modRot 100, a 0.02 s
				// fixed step (Time.deltaTime inside FixedUpdate) turns the body by 2 degrees.
				Vector3 rot = new Vector3(0, Input.GetAxis("Horizontal") * modRot, 0);
				// Rolls only the visual model, -20 degrees at full right input and +20 at full
				// left, while the physics body stays upright.
				objMoto.transform.localEulerAngles = new Vector3(0, 0, Input.GetAxis("Horizontal") * -20);
				Quaternion deltaRotation = Quaternion.Euler(rot * Time.deltaTime);
				rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
				
	            // Calculate how fast we should be moving
	            Vector3 targetVelocity = new Vector3(0, 0, Input.GetAxis("Vertical"));
	            targetVelocity = transform.TransformDirection(targetVelocity);
	            targetVelocity *= speed;

	            // Apply a force that attempts to reach our target velocity
	            Vector3 velocity = rigidbody.velocity;
	            // Example with the bike facing world z: speed 10, full forward input and a forward
	            // speed of 3 give +7, applied in full; with speed 15 from rest, +15 is cut to
	            // maxVelocityChange 10.
	            Vector3 velocityChange = (targetVelocity - velocity);
	            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
	            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
	            // Vertical velocity is left to gravity and collisions, so driving never lifts or
	            // presses the bike.
	            velocityChange.y = 0;
	            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
	        }
		}
        
        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
        // Gravity is scaled by mass, so it gives an acceleration of gravity whatever the mass.
        // Clearing grounded here means contact must be found again before the next step can steer.
        grounded = false;
    }

	/// <summary>
	/// Checks the tag for 1, 2, 3 and 4 in that order and uses the first match as posMultiplayers
	/// slot 0 to 3 of the selected stadium; a tag with none of them leaves the bike where it is.
	/// </summary>
	private void Respawn()
	{
		if(gameObject.tag.Contains("1"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[0].position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[0].rotation;
		}
		else if(gameObject.tag.Contains("2"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[1].position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[1].rotation;
		}
		else if(gameObject.tag.Contains("3"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[2].position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[2].rotation;
		}
		else if(gameObject.tag.Contains("4"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[3].position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posMultiplayers[3].rotation;
		}
	}
    
    /// <summary>
    /// Counts the bike as grounded only while it touches something and a segment from 0.5 above to
    /// 1 below its pivot hits a collider; touching a wall with nothing underneath does not count.
    /// </summary>
    void OnCollisionStay() 
    {
        // Linecast to check if we are close to ground
        if (Physics.Linecast(new Vector3(transform.position.x, transform.position.y + 0.5f,transform.position.z), new Vector3(transform.position.x, transform.position.y - 1,transform.position.z)))
            grounded = true;
    }

	/// <summary>
	/// Runs on each copy created through Network.Instantiate; only the copy owned by this client
	/// matches a branch, moves to posInimigos for its index, and becomes the camera's target.
	/// </summary>
	void OnNetworkInstantiate(NetworkMessageInfo info) 
	{
		if(MenuInicial.multiplayerID == 0 && gameObject.tag.Contains("1"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[0].transform.position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[0].transform.rotation;
			Camera.main.transform.position = posCamera.transform.position;
			Camera.main.transform.rotation = posCamera.transform.rotation;
			Camera.main.GetComponent<CameraFollowMultiplayer>().CriouPersonagem(gameObject);
		}
		else if(MenuInicial.multiplayerID == 1 && gameObject.tag.Contains("2"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[1].transform.position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[1].transform.rotation;
			Camera.main.transform.position = posCamera.transform.position;
			Camera.main.transform.rotation = posCamera.transform.rotation;
			Camera.main.GetComponent<CameraFollowMultiplayer>().CriouPersonagem(gameObject);
		}
		else if(MenuInicial.multiplayerID == 2 && gameObject.tag.Contains("3"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[2].transform.position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[2].transform.rotation;
			Camera.main.transform.position = posCamera.transform.position;
			Camera.main.transform.rotation = posCamera.transform.rotation;
			Camera.main.GetComponent<CameraFollowMultiplayer>().CriouPersonagem(gameObject);
		}
		else if(MenuInicial.multiplayerID == 3 && gameObject.tag.Contains("4"))
		{
			transform.position = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[3].transform.position;
			transform.rotation = LightCycleManagerMultiplayer.Instance.estadios[LightCycleManagerMultiplayer.stadiumSelected].posInimigos[3].transform.rotation;
			Camera.main.transform.position = posCamera.transform.position;
			Camera.main.transform.rotation = posCamera.transform.rotation;
			Camera.main.GetComponent<CameraFollowMultiplayer>().CriouPersonagem(gameObject);
		}
	}
}
