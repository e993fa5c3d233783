using UnityEngine;

public class MenuScroll : MonoBehaviour {
	public float maxDistance;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The offset runs from -0.5 to 0.5. For example, with maxDistance 10 the menu shifts ±5
		// horizontally and ±2.5 vertically.
		float mouseOffsetX = (Input.mousePosition.x/Screen.width) - 0.5f;
		float mouseOffsetY = (Input.mousePosition.y/Screen.height) - 0.5f;
		
		this.transform.position = new Vector3(mouseOffsetX * maxDistance, mouseOffsetY * (maxDistance/2), this.transform.position.z);
	}
}
