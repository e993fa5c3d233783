using UnityEngine;
using System.Collections;

/// <summary>
/// On button release this fades, then opens or toggles the target, and can optionally hide its own
/// object.
/// </summary>
public class ButtonOpenGameObject : MonoBehaviour {
	public tk2dSprite faderSprite;
	public GameObject gameObjectToOpen;
	public bool shouldToogle;
	public bool shouldCloseSelf;
	public GameObject ownObjectToClose;

	// Use this for initialization
	void Start () {
		GetComponent<GenericButton>().releaseHandler += OpenObject;
	}
	
	// Handler when the button has been released
	void OpenObject(object sender, System.EventArgs e){
		StartCoroutine(FadeTransition());
	}
	
	private IEnumerator FadeTransition(){
		faderSprite.gameObject.SetActive(true);	
		float fadeTime = 0.5f;
		float lastTime = Time.time;
		
		while(Time.time-lastTime < fadeTime){
			faderSprite.color = new Color(1,1,1,(Time.time-lastTime)/fadeTime);
			yield return new WaitForEndOfFrame();
		}

		// lastTime is reset so the fader fades back over the same time.
		lastTime = Time.time;
		while(Time.time-lastTime < fadeTime){
			faderSprite.color = new Color(1,1,1,1-(Time.time-lastTime)/fadeTime);
			yield return new WaitForEndOfFrame();
		}

		// With shouldToogle set, each release flips the target's active state. Otherwise it is
		// only ever activated.
		if(shouldToogle){
			gameObjectToOpen.SetActive(!gameObjectToOpen.activeSelf);
		}else{
			gameObjectToOpen.SetActive(true);
		}

		faderSprite.gameObject.SetActive(false);

		if (shouldCloseSelf) {
			ownObjectToClose.SetActive(false);
		}
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
