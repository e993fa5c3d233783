using UnityEngine;

/// <summary>
/// This moves the attack object from startPosition to endPosition and back again. A player is
/// damaged when the moving object overlaps it.
/// </summary>
public class Attack : MonoBehaviour {
	public int currentDamage;
	public Transform startPosition;
	public Transform endPosition;
	public float attackTime = 1f;

	private double lastTime;
	private bool isAttacking;
	private bool isGoingBack = true;

	// Use this for initialization
	void Awake () {
	}

	public bool isAttack(){
		return isAttacking;
	}

	// Resets the current timer
	public void Reset(){
		// Resets the counter
		isGoingBack = true;
		// Backdating lastTime by attackTime makes seconds reach attackTime on the next Update, so
		// the attack settles at the start position at once.
		lastTime = Time.time - attackTime;
		
		// Resets the position
		this.transform.position = startPosition.position;
	}
	
	// Triggers the attack timer
	public void Activate(bool start, bool resetTime){
		// Passing false for resetTime keeps the elapsed time running, so the new phase starts
		// partway through.
		if(resetTime){
			lastTime = Time.time;
		}
		
		if(start){
			isGoingBack = true;
		}else{
			isGoingBack = false;
		}
		
		isAttacking = true;
	}

	// When the attack hits some one
	void OnTriggerEnter(Collider other){
		// IF we are hitting a player
		if(other.transform.tag == "Player"){
			// Deals the current damage to the player
			other.GetComponent<PlayerAttack>().TakeDamage(currentDamage);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// For example, with attackTime 1 the outward move takes 1 second. The return lerps over
		// 0.6 seconds, clamps at the start, and ends after 1 second in total.
		double seconds = Time.time - lastTime;
		
		if(!isGoingBack){
			if(seconds < attackTime){
				this.transform.position = Vector3.Lerp(startPosition.position, endPosition.position, (float)seconds/attackTime);
			}else{
				// Trigers the return attack to be done
				Activate(true, true);
			}
		}else{
			if(seconds < attackTime){
				this.transform.position = Vector3.Lerp(endPosition.position, startPosition.position, (float)seconds/(attackTime*0.6f));
			}else{
				// Otherwise we are back at the starting position
				this.transform.position = startPosition.position;
				isAttacking = false;
			}
		}
	}
}
