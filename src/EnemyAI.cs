/*
 * Steers an AI bike toward a point beside the single-player BikePlayer, taken from its left or
 * right marker by a coin flip at start. Each physics step it finds which side that point lies on.
 * When the side changes, it eases a steering value toward -1 or +1 with iTween. It drives at full
 * throttle with the same clamped-velocity scheme as the player bikes. A particle hit scores a kill
 * for the player, spawns a destruction effect and sends the bike back to its start.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAI : MonoBehaviour 
{
	public float respawnTimer;
	public GameObject objMoto;
	public GameObject partDestruicao;
	public GameObject objSparks;
	public AudioClip somDestruicao;
	
	/// <summary>
	/// Current steering input between -1 and 1, written only by the iTween callback
	/// MudandoDirecaoReal.
	/// </summary>
	private float valorDirecao;
	public float modRot = 100;
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	private bool grounded;
	private bool andandoEsquerda;
	private bool andandoDireita;
	private bool escolhiTargetEsquerda;
	[HideInInspector] public bool morri;
	private Vector3 posInicio;

	void Start()
	{
		posInicio = gameObject.transform.position;
		grounded = false;
		andandoEsquerda = false;
		andandoDireita = false;
		morri = false;
		valorDirecao = 0;
		// A 50/50 draw fixes, for this enemy's lifetime, which side marker it chases.
		if(Random.RandomRange(0f, 100f) < 50)
		{
			escolhiTargetEsquerda = true;
		}
		else
		{
			escolhiTargetEsquerda = false;
		}
	}

	void Update()
	{
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
	}

	void FixedUpdate () 
    {
		AutoMovimentacao();
    }

	private void AutoMovimentacao()
	{
		if(morri) return;
		Vector3 target = BikePlayer.Instance.transform.position;
		if(escolhiTargetEsquerda)
		{
			target = BikePlayer.Instance.lEsquerdo.position;
		}
		else
		{
			target = BikePlayer.Instance.lDireito.position;
		}
 
		// Check if the targets is on the left or right
		Vector3 directionToTarget = target  - transform.position;
		// A negative result means the target is on the left; MudandoDirecao runs only when the
		// side flips, so the running tween is not restarted every step.
		if(VerificandoDirecao(transform.forward, directionToTarget, transform.up) < 0)
		{
			if(!andandoEsquerda)
			{
				MudandoDirecao(true);
			}
			Movimentacao(valorDirecao, 1);
			andandoEsquerda = true;
			andandoDireita = false;
		}
		else
		{
			if(!andandoDireita)
			{
				MudandoDirecao(false);
			}
			Movimentacao(valorDirecao, 1);
			andandoDireita = true;
			andandoEsquerda = false;
		}
	}

	private float VerificandoDirecao(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		// Forward (0,0,1) and a target at (1,0,0) give a cross product of (0,1,0) and a dot of 1,
		// so a target on the right returns 1 and one on the left returns -1.
		Vector3 perp = Vector3.Cross (fwd, targetDir);
		float dir = Vector3.Dot (perp, up);
		if (dir > 0.0){
			return 1.0f;
		}
		else if (dir < 0.0)
		{
			return -1.0f;
		} else {
			return 0.0f;
		}
	}
	
	private void MudandoDirecao(bool esquerda)
	{
		// Stops every tween on this object first, so only one steering tween writes valorDirecao
		// at a time.
		iTween.Stop(gameObject);
		if(esquerda)
		{
			// Starts from the current value, so a flip made at 0.4 sweeps linearly to -1 over 0.25
			// s instead of jumping.
			iTween.ValueTo(gameObject, iTween.Hash("from", valorDirecao, "to", -1f, "time", 0.25f, "easetype", iTween.EaseType.linear, "onupdate", "MudandoDirecaoReal", "name", "Rotacionando"));
		}
		else
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", valorDirecao, "to", 1f, "time", 0.25f, "easetype", iTween.EaseType.linear, "onupdate", "MudandoDirecaoReal", "name", "Rotacionando"));
		}
	}
	
	private void MudandoDirecaoReal(float valorAt)
	{
		valorDirecao = valorAt;
	}

	/// <summary>
	/// AutoMovimentacao always passes 1 as the vertical input, so the enemy never brakes or
	/// reverses.
	/// </summary>
	private void Movimentacao(float inputHorizontal, float inputVertical)
	{
        if (grounded) 
        {
			Vector3 rot = new Vector3(0, inputHorizontal * modRot, 0);
			objMoto.transform.localEulerAngles = new Vector3(0, 0, inputHorizontal * -20);
			Quaternion deltaRotation = Quaternion.Euler(rot * Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
			
            // Calculate how fast we should be moving
            Vector3 targetVelocity = new Vector3(0, 0, inputVertical);
            targetVelocity = transform.TransformDirection(targetVelocity);
            targetVelocity *= speed;

            // Apply a force that attempts to reach our target velocity
            Vector3 velocity = rigidbody.velocity;
            Vector3 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }
        
        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
        grounded = false;
    }

    void OnCollisionStay() 
    {
		// Unlike the player bikes, any contact counts as ground, with no linecast.
		grounded = true;
    }

	void OnParticleCollision(GameObject other)
	{
		if(morri) return;
		morri = true;
		objSparks.SetActive(false);
		LightCycleManager.Instance.Pontuacao(1, 0);
		Instantiate(partDestruicao, transform.position, partDestruicao.transform.rotation);
		gameObject.transform.position = posInicio;
		// Runs after the position reset, so the sound plays at posInicio while the effect above
		// appears where the bike was hit.
		SoundManager.Som(somDestruicao, transform.position);
		objSparks.SetActive(true);
		morri = false;
	}
}
