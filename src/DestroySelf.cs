using UnityEngine;

public class DestroySelf : MonoBehaviour {
	public float destroyTime;
	// Use this for initialization
	void Start () {
		// Unity destroys the object after destroyTime seconds. A value of 0 destroys it at the end
		// of this frame.
		Destroy(this.gameObject, destroyTime);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
