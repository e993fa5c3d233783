using UnityEngine;

public class FadeOut : MonoBehaviour {

	public float fadeTime;
	public tk2dSprite fadeSprite;

	/// <summary>
	/// lastTime is never set, so the fade is timed from startup. After a Reset the object is
	/// already inactive, and it does not run again.
	/// </summary>
	private double lastTime;

	// Use this for initialization
	void Start () {
	
	}

	public void Reset(){
		fadeSprite.color = new Color(1,1,1,1);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - lastTime > fadeTime){
			gameObject.SetActive(false);
		}else{			
			// The alpha falls from 1 to 0 over fadeTime, and then the object deactivates itself.
			fadeSprite.color = new Color(1, 1, 1, Mathf.Lerp(1f, 0, (float)(Time.time - lastTime)/fadeTime));	
		}
	}
}
