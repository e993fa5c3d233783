/*
 * During play, turns the left stick of this object's gamepad into added rigidbody velocity each
 * LateUpdate. It turns the player to face the move direction and keeps the shadow pinned under it.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class PlayerMovement : MonoBehaviour {
	public int playerIndex;
	private GamePadState state;
	private GamePadState prevState;

	public Transform playerObject;
	public Transform shadowObject;
	public float moveSpeed;
	
	// Use this for initialization
	void Start () {

	}


	void LateUpdate () {
		if(GameManager.currentState == GameManager.GameStates.Game){
			prevState = state;
			state = GamePad.GetState (( PlayerIndex ) playerIndex);
					
			float moveX = state.ThumbSticks.Left.X;
			float moveY = state.ThumbSticks.Left.Y;

			Vector3 velocity = new Vector3(moveX * moveSpeed, moveY * moveSpeed, 0) * Time.deltaTime;

			// The 0.01 dead zone keeps the last facing while the stick rests, instead of snapping
			// to angle 0.
			if(velocity.x > 0.01f || velocity.x < -0.01f || velocity.y > 0.01f || velocity.y < -0.01f){
				playerObject.eulerAngles = new Vector3(0,0, getAngle(velocity,Vector3.zero));
			}

			playerObject.GetComponent<Rigidbody>().velocity += velocity;
			playerObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

			shadowObject.position = playerObject.position;
			// Hack to prevent some trigger detection
			shadowObject.localPosition = new Vector3(0, -0.2f, 0);
		}
	}
	
	public float getAngle(Vector3 pointA, Vector3 pointB){
		// Atan2 gives -180 to 180 degrees; adding 360 to negatives maps, e.g., -90 (straight down)
		// to 270.
		float angle = Mathf.Rad2Deg * (Mathf.Atan2(pointA.y-pointB.y, pointA.x-pointB.x));
		
		if(angle<0){
			angle+=360;
		}
		
		return angle;
	}
}
