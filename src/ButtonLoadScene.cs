using UnityEngine;
using System.Collections;

public class ButtonLoadScene : MonoBehaviour {

	public string sceneName;
	public tk2dSprite faderSprite;

	// Use this for initialization
	void Start () {	
		GetComponent<GenericButton>().releaseHandler += LoadScene;
	}

	// Handler when the button has been released
	void LoadScene(object sender, System.EventArgs e){
		// The scene loads only after the fade has finished.
		StartCoroutine(FadeTransition());
	}

	private IEnumerator FadeTransition(){
		faderSprite.gameObject.SetActive(true);

		float fadeTime = 0.5f;
		float lastTime = Time.time;
		
		while(Time.time-lastTime < fadeTime){
			// The alpha rises linearly from 0 toward 1 over 0.5 seconds. The fader is hidden right
			// before the level loads.
			faderSprite.color = new Color(1,1,1,(Time.time-lastTime)/fadeTime);
			yield return new WaitForEndOfFrame();
		}

		faderSprite.gameObject.SetActive(false);
		Application.LoadLevel(sceneName);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
