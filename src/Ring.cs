/*
 * Controls one ring: it picks a random colour and tilt, receives wind forces, can be frozen in
 * place, and scores when it sits on a stick. Scoring uses two flags, one for each collider named
 * colA and colB. Touching both counts as entering. Leaving both starts a release timer in Update,
 * and the score drops only if the ring stays off until that timer ends.
 */
using UnityEngine;

public class Ring : MonoBehaviour {
	
	public MeshRenderer meshRenderer;
	
	private WindSource windSource;
	
	private Vector3 lastVelocity = Vector3.zero;
	private Vector3 lastAngularVelocity = Vector3.zero;
	
	public bool IsEnteringStick = false;
	public bool collideLeft = false;
	public bool collideRight = false;
		
	void Awake()
	{
		// Integer Random.Range excludes its upper bound, so randCol is 0, 1 or 2 and the tilt runs
		// from -90 to 89 degrees.
		int randCol = Random.Range (0, 3);
		Color color;
		
		if(randCol == 0)
			color = Color.red;
		else if(randCol == 1)
			color = Color.green;
		else
			color = Color.blue;
		
		meshRenderer.material.color = color;
		
		Vector3 randRot = transform.eulerAngles;
		randRot.z = Random.Range (-90, 90);
		transform.eulerAngles = randRot;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ResetParameters ()
	{
		lastVelocity = Vector3.zero;
		lastAngularVelocity = Vector3.zero;
		
		collideLeft = false;
		collideRight = false;
		
		isReleasing = false;
		releaseElapsed = 0;
		
		
		IsEnteringStick = false;
		
		// lastVelocity was just zeroed, so UnFreeze leaves the ring at rest with only Z position
		// locked.
		UnFreeze ();
	}
	
	private float releaseElapsed = 0;
	private bool isReleasing = false;
	
	private float releaseDelay = 0.2f;
	
	// Update is called once per frame
	void Update ()
	{
		if(isReleasing)
		{
			if(releaseElapsed < releaseDelay)
			{
				releaseElapsed += Time.deltaTime;
				
				// Leaving and coming back within releaseDelay has no effect on the score. If the
				// ring exits at 0.0 s and re-enters at 0.1 s, the enter handler sees isReleasing,
				// skips AddScore and cancels the timer. If it stays out until 0.2 s, DecreaseScore
				// is called instead.
				if(releaseElapsed >= releaseDelay)
				{
					isReleasing = false;
					GimbotController.core.DecreaseScore ();
				}
			}
		}
	}
	
	private void ConcaveLog (string str)
	{
	}
	
	public void Freeze ()
	{
		// The velocities are saved before freezing so UnFreeze can restore the motion.
		lastVelocity = rigidbody.velocity;
		lastAngularVelocity = rigidbody.angularVelocity;
		
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	public void UnFreeze ()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		rigidbody.velocity = lastVelocity;
		rigidbody.angularVelocity = lastAngularVelocity;
	}

	public void WindShoot (WindSource windSource, float windPower, bool randomImpact = true)
	{
		if(windSource != null)
		{
			// Force applies only for the wind zone the ring is currently inside. Its x is random
			// between 0 and xMaxPower, its y is windPower, and it acts at the ring's centre.
			if(this.windSource == windSource)
			{
				Vector3 impactDir = Vector3.zero;
			
				Vector3 impactPosition = transform.position;
				
				impactDir.x = Random.Range (0f, this.windSource.xMaxPower);
				impactDir.y = windPower;

				rigidbody.AddForceAtPosition (impactDir, impactPosition);
			}
		}
	}
	
	private void ProcessDelegate (string functionName, float delay)
	{
	}
	
	void OnTriggerEnter (Collider col)
	{
		WindSource curWindSource = col.transform.GetComponent<WindSource> ();
		
		if(curWindSource != null)
		{
			windSource = curWindSource;
		}
		
		bool detected = false;
		
		if(col.name == "colA")
		{
			detected = true;
			collideLeft = true;
		}
		
		if(col.name == "colB")
		{
			detected = true;
			collideRight = true;
		}
		
		if(detected)
		{
			if(collideLeft && collideRight)
			{
				if(IsEnteringStick == false)
				{			
					IsEnteringStick = true;
					
					if(isReleasing == false)
					{
						GimbotController.core.AddScore ();
					}
					
					isReleasing = false;
				}					
			}
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		bool detected = false;
		
		if(col.name == "colA")
		{
			detected = true;
			collideLeft = true;
		}
		
		if(col.name == "colB")
		{
			detected = true;
			collideRight = true;
		}
		
		if(detected)
		{
			if(collideLeft && collideRight)
			{
				if(IsEnteringStick == false)
				{	
					IsEnteringStick = true;
					
					if(isReleasing == false)
					{
						GimbotController.core.AddScore ();
					}
					
					isReleasing = false;	
				}					
			}
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		WindSource curWindSource = col.transform.GetComponent<WindSource> ();
		
		if(curWindSource != null)
		{
			// Leaving any wind trigger clears the stored source, not only the matching one.
			windSource = null;
		}
		
		bool detected = false;
		
		if(col.name == "colA")
		{
			detected = true;
			collideLeft = false;
		}
		
		if(col.name == "colB")
		{
			detected = true;
			collideRight = false;
		}
		
		if(detected)
		{
			if(!collideLeft && !collideRight)
			{
				if(IsEnteringStick)
				{
					isReleasing = true;
					releaseElapsed = 0;
					
					IsEnteringStick = false;
				}
			}
		}
	}
}
