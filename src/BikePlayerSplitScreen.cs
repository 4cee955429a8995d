/*
 * Drives one bike of a two-player split-screen match. The player1 flag picks either the
 * Horizontal/Vertical axes or the Horizontal2/Vertical2 axes. FixedUpdate applies yaw, a clamped
 * velocity change while grounded, and manual gravity. OnCollisionStay sets grounded again through
 * a downward linecast each physics step. Update respawns the bike at its stadium slot once
 * acabeiDeMorrer is raised and keeps only its yaw.
 */
using UnityEngine;

public class BikePlayerSplitScreen : MonoBehaviour 
{
	public GameObject objMoto;
	public Transform lEsquerdo;
	public Transform lDireito;
	public float modRot = 100;
	public float speed = 10.0f;
	
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	
	/// <summary>
	/// Set per bike in the Inspector; true reads the first axis pair and false the second.
	/// </summary>
	public bool player1;
	
	bool grounded;
	
	[HideInInspector] public bool acabeiDeMorrer = false;

	void Start()
	{
		acabeiDeMorrer = false;
	}

	void Update()
	{
		if(acabeiDeMorrer)
		{
			acabeiDeMorrer = false;
			Respawn();
		}
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
	}

	void FixedUpdate () 
    {
        if (grounded) 
        {
			float horizontalInput = 0;
			float verticalInput = 0;
			if(player1)
			{
				horizontalInput = Input.GetAxis("Horizontal");
				verticalInput = Input.GetAxis("Vertical");
			}
			else
			{
				horizontalInput = Input.GetAxis("Horizontal2");
				verticalInput = Input.GetAxis("Vertical2");
			}
			Vector3 rot = new Vector3(0, horizontalInput * modRot, 0);
			objMoto.transform.localEulerAngles = new Vector3(0, 0, horizontalInput * -20);
			Quaternion deltaRotation = Quaternion.Euler(rot * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
			
            // Calculate how fast we should be moving
            Vector3 targetVelocity = new Vector3(0, 0, verticalInput);
            targetVelocity = transform.TransformDirection(targetVelocity);
            targetVelocity *= speed;

            // Apply a force that attempts to reach our target velocity
            Vector3 velocity = rigidbody.velocity;
            // Only the x and z parts of the gap to the target velocity are applied, each capped at
            // maxVelocityChange, so one step can change speed by at most that much per axis.
            Vector3 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }
        
        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
        // Cleared after each step, so losing ground contact ends steering and throttle until
        // OnCollisionStay finds ground again.
        grounded = false;
    }
    
    void OnCollisionStay() 
    {
        // Linecast to check if we are close to ground
        if (Physics.Linecast(new Vector3(transform.position.x, transform.position.y + 0.5f,transform.position.z), new Vector3(transform.position.x, transform.position.y - 1,transform.position.z)))
            grounded = true;
    }

	/// <summary>
	/// A tag containing 1 respawns at posMultiplayers slot 0; every other tag uses slot 1, so only
	/// two slots of the selected stadium are used.
	/// </summary>
	private void Respawn()
	{
		if(gameObject.tag.Contains("1"))
		{
			transform.position = LightCycleManagerSplitscreen.Instance.estadios[LightCycleManagerSplitscreen.stadiumSelected].posMultiplayers[0].position;
			transform.rotation = LightCycleManagerSplitscreen.Instance.estadios[LightCycleManagerSplitscreen.stadiumSelected].posMultiplayers[0].rotation;
		}
		else
		{
			transform.position = LightCycleManagerSplitscreen.Instance.estadios[LightCycleManagerSplitscreen.stadiumSelected].posMultiplayers[1].position;
			transform.rotation = LightCycleManagerSplitscreen.Instance.estadios[LightCycleManagerSplitscreen.stadiumSelected].posMultiplayers[1].rotation;
		}
	}
}
