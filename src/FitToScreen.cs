using UnityEngine;

public class FitToScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Maintains the size of the background in the screen
		this.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
}
