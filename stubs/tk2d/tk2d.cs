// Stand-in for the 2D Toolkit plug-in's sprite, text mesh and progress bar: components that only hold
// what they show (the example prints it), with no drawing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = new Color(1, 1, 1);
	public string spriteName;

	public void SetSprite(string name){
		spriteName = name;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}

public class tk2dUIProgressBar : MonoBehaviour {
	public float Value;
}
