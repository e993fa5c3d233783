using UnityEngine;

public class FadeOut : MonoBehaviour {

	public float fadeTime;
	public tk2dSprite fadeSprite;

	/// <summary>
	/// The fade is timed from the level's start, and from each Reset, which shows the object again.
	/// </summary>
	private double lastTime;

	// Use this for initialization
	void Start () {
		lastTime = Time.time;
	}

	public void Reset(){
		fadeSprite.color = new Color(1,1,1,1);
		lastTime = Time.time;
		gameObject.SetActive(true);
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
