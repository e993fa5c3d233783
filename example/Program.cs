/*
 * Main registers the levels, routes sounds and level loads to standard output, loads Menu, and
 * then hands each input line to Do until input ends or a frame sets Host.quit. Do changes only
 * queued input or pad state, so nothing reacts until a wait line steps frames. A mouse press or
 * key queued through Input is seen only by the first frame after it. A malformed line prints the
 * usage text and the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// The start: this loads the Menu level and reads typed commands for the mouse, keys and pads, one a
/// line, and prints what the screen and speakers would show. Frames run only on wait.
/// </summary>
public static class Program {
	const string usage = "usage: wait S | pad N connect|disconnect | pad N press|release A|Y|Start|LeftShoulder|RightShoulder"
		+ " | pad N left|right X Y | pad N trigger V | mouse X Y | mouse down|up | key Escape | show";

	static void Main(){
		Levels.Register();
		Host.onSound = name => Console.WriteLine("sound " + name);
		Host.onLevel = name => Console.WriteLine("level " + name);
		Host.LoadLevel("Menu");
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null){
			Do(line);
		}
		if(Host.quit){
			Console.WriteLine("quit");
		}
	}

	public static void Do(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		try {
			switch(words[0]){
			// Host.Run steps round(S × 60) frames of a fixed 1/60 s, so wait 0.05 runs 3 frames
			// and wait 0 runs none.
			case "wait": Host.Run(Number(words[1])); break;
			// Pads are numbered 1 to 4 and passed by ref into GamePad.states, so the change stays
			// in the array. pad 0 or pad 5 falls out of range and prints the usage.
			case "pad": Pad(ref GamePad.states[int.Parse(words[1]) - 1], words); break;
			case "mouse":
				if(words[1] == "down" || words[1] == "up"){
					Input.SetMouseButton(words[1] == "down");
				}else{
					Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				}
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(words[1]);
				// Enum.Parse also accepts numbers, so key 0 parses to Escape; comparing the name
				// back refuses that spelling.
				if(key.ToString() != words[1]) throw new FormatException();
				Input.PressKey(key);
				break;
			case "show": Show(); break;
			default: throw new FormatException();
			}
		} catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException) {
			Console.WriteLine(usage);
		}
	}

	static void Pad(ref GamePadState pad, string[] words){
		switch(words[2]){
		case "connect": pad.IsConnected = true; break;
		case "disconnect": pad.IsConnected = false; break;
		case "press": Button(ref pad.Buttons, words[3]) = ButtonState.Pressed; break;
		case "release": Button(ref pad.Buttons, words[3]) = ButtonState.Released; break;
		case "left": pad.ThumbSticks.Left = new GamePadThumbStick{X = Number(words[3]), Y = Number(words[4])}; break;
		case "right": pad.ThumbSticks.Right = new GamePadThumbStick{X = Number(words[3]), Y = Number(words[4])}; break;
		case "trigger": pad.Triggers.Right = Number(words[3]); break;
		default: throw new FormatException();
		}
	}

	/// <summary>
	/// The ref return lets Pad assign straight into the chosen field of the Buttons struct inside
	/// the array element.
	/// </summary>
	static ref ButtonState Button(ref GamePadButtons buttons, string name){
		switch(name){
		case "A": return ref buttons.A;
		case "Y": return ref buttons.Y;
		case "Start": return ref buttons.Start;
		case "LeftShoulder": return ref buttons.LeftShoulder;
		case "RightShoulder": return ref buttons.RightShoulder;
		default: throw new FormatException();
		}
	}

	// One line for each active object that shows something.
	static void Show(){
		foreach(GameObject shown in Host.objects){
			if(!shown.activeInHierarchy) continue;
			string line = "";
			tk2dTextMesh text = shown.GetComponent<tk2dTextMesh>();
			tk2dSprite sprite = shown.GetComponent<tk2dSprite>();
			tk2dUIProgressBar bar = shown.GetComponent<tk2dUIProgressBar>();
			GUITexture texture = shown.GetComponent<GUITexture>();
			if(text != null) line += " text \"" + text.text + "\"";
			if(sprite != null) line += " sprite " + sprite.spriteName + " colour " + Vector(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a);
			if(bar != null) line += " bar " + Vector(bar.Value);
			if(texture != null) line += " inset " + Vector(texture.pixelInset.x, texture.pixelInset.y, texture.pixelInset.width, texture.pixelInset.height);
			Vector3 scale = shown.transform.localScale;
			// Scale is printed only when it differs from one, such as a hovered button's 1.1.
			if(scale.x != 1 || scale.y != 1 || scale.z != 1) line += " scale " + Vector(scale.x, scale.y, scale.z);
			Vector3 at = shown.transform.position;
			if(line != "") Console.WriteLine(shown.name + " at " + Vector(at.x, at.y, at.z) + line);
		}
	}

	static string Vector(params float[] values){
		// Values use at most two decimals in invariant culture, so 0.333 prints 0.33 and 5 prints
		// 5; a single value has no parentheses.
		string[] shown = Array.ConvertAll(values, v => v.ToString("0.##", CultureInfo.InvariantCulture));
		return values.Length == 1 ? shown[0] : "(" + string.Join(", ", shown) + ")";
	}

	static float Number(string word){
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
