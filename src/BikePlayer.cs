using UnityEngine;

/// <summary>
/// Single-player rider: the same drive model as BikePlayerSplitScreen, on the "Horizontal" and
/// "Vertical" axes. The enemies chase lEsquerdo or lDireito.
/// </summary>
public class BikePlayer : MonoBehaviour 
{
	public GameObject objMoto;
	public Transform lEsquerdo;
	public Transform lDireito;
	public float modRot = 100;
	public float speed = 10.0f;
	
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	
	bool grounded;

	private static BikePlayer instance;
	public static BikePlayer Instance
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

	void Update()
	{
		// Drops any pitch or roll, keeping only the yaw.
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
	}

	void FixedUpdate () 
    {
        if (grounded) 
        {
			float horizontalInput = Input.GetAxis("Horizontal");
			float verticalInput = Input.GetAxis("Vertical");
			Vector3 rot = new Vector3(0, horizontalInput * modRot, 0);
			// The Moto child leans against the turn: full right input gives -20 degrees of roll.
			objMoto.transform.localEulerAngles = new Vector3(0, 0, horizontalInput * -20);
			// At full input the bike turns modRot degrees a second, 100 by default.
			Quaternion deltaRotation = Quaternion.Euler(rot * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
			
            Vector3 targetVelocity = new Vector3(0, 0, verticalInput);
            targetVelocity = transform.TransformDirection(targetVelocity);
            targetVelocity *= speed;

            Vector3 velocity = rigidbody.velocity;
            Vector3 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            // Only the horizontal velocity is steered; y is left to gravity.
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }
        
        // Scaling by mass gives the same fall whatever the mass, and it acts even when airborne.
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
        // Cleared every step, so input steers only after OnCollisionStay finds ground again.
        grounded = false;
    }
    
    void OnCollisionStay() 
    {
        // Ground counts when the line from 0.5 above to 1 below the bike meets something.
        if (Physics.Linecast(new Vector3(transform.position.x, transform.position.y + 0.5f,transform.position.z), new Vector3(transform.position.x, transform.position.y - 1,transform.position.z)))
            grounded = true;
    }

	/// <summary>
	/// An enemy trail's particle counts one death and puts the bike back on the selected arena's
	/// posJogador.
	/// </summary>
	void OnParticleCollision(GameObject other)
	{
		LightCycleManager.Instance.Pontuacao(0, 1);
		Transform inicio = LightCycleManager.Instance.estadios[LightCycleManager.stadiumSelected].posJogador;
		transform.position = inicio.position;
		transform.rotation = inicio.rotation;
	}
}
