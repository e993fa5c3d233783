using UnityEngine;

public delegate void ClickEventHandler(object sender, System.EventArgs e);

public delegate void ReleaseEventHandler(object sender, System.EventArgs e);

/// <summary>
/// This turns the mouse into button click and release events for tk2dCamera. Release fires only if
/// the press began on this same button.
/// </summary>
public class GenericButton : MonoBehaviour {
	public event ClickEventHandler clickHandler;
	
	public event ReleaseEventHandler releaseHandler;
	
	private Camera hudCamera;
	private bool clickedButton;
	
	// When we click on the button
	protected virtual void OnClickButton(System.EventArgs e){
		if(clickHandler != null){
			clickHandler(this, e);
		}
	}
	
	// When we release the button
	protected virtual void OnReleaseButton(System.EventArgs e){
		if(releaseHandler != null){
			releaseHandler(this, e);
		}
	}
	
	// Use this for initialization
	void Start () {
		// This needs a scene object named tk2dCamera that has a Camera component.
		hudCamera = GameObject.Find ("tk2dCamera").GetComponent<Camera>();
		
	}
	
	// Update is called once per frame
	void Update () {
		Ray ray = hudCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		
		// Perform the raycast and check if it hits this menu button
		if (Physics.Raycast(ray, out hit, 50)) {
			if(hit.transform.tag == "MenuButton" && hit.transform == transform){
				if(Input.GetMouseButtonDown(0)){
					OnClickButton(System.EventArgs.Empty);
					clickedButton = true;
				}else if(Input.GetMouseButtonUp(0) && clickedButton){
					OnReleaseButton(System.EventArgs.Empty);
				}
				this.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
			}else{
				this.transform.localScale = new Vector3(1,1,1);
			}
		}else{
			this.transform.localScale = new Vector3(1,1,1);
		}
		
		// This is cleared every time the mouse is released, even away from the button, so a press
		// that is released elsewhere never fires.
		if(Input.GetMouseButtonUp(0)){
			clickedButton = false;
		}
	}
}
