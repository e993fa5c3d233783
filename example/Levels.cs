/*
 * Register binds level names to builder methods that Host.LoadLevel runs after it empties the
 * scene. The Player prefab is built at once, while Host.makingPrefab is set, so its objects stay
 * outside the scene. Every builder places objects through Make, whose coordinates are local to the
 * given parent, and wires scripts by assigning their public fields. AddComponent wakes an active
 * object at once, so each script's Awake has already run before the fields set on the following
 * lines; those values reach only Start and later calls.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part that Unity's scene files play: this builds the Menu and Game levels and the Player
/// prefab in code with the real classes of src/. Missing art is a sprite name with no image.
/// </summary>
public static class Levels {

	public static void Register(){
		// The two levels are only stored here and are built again on each load, but the prefab
		// line calls Player immediately. Register must therefore come before any Resources.Load of
		// "Player", and calling it again rebuilds and replaces the prefab.
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Game", Game);
		Host.RegisterPrefab("Player", Player);
	}

	static void Menu(){
		// The camera sits at z -10, and the stub camera maps screen pixels to world units one to
		// one. A pointer at (400, 250) therefore casts a ray from (400, 250, -10) along +z.
		Make("tk2dCamera", null, 0, 0).AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
		Make("Background", null, 0, 0).AddComponent<GUITexture>().gameObject.AddComponent<FitToScreen>();
		tk2dSprite fader = Sprite("Fader", null, 0, 0, "White");
		fader.gameObject.SetActive(false);

		GameObject menu = Make("Menu", null, 0, 0);
		menu.AddComponent<MenuScroll>().maxDistance = 20;
		ButtonLoadScene play = Button("Play", menu.transform, 400, 350).AddComponent<ButtonLoadScene>();
		play.sceneName = "Game";
		play.faderSprite = fader;

		// The panel is a root object, not a child of menu, so hiding the menu does not hide it;
		// Back is the panel's child and disappears with it.
		GameObject panel = Make("Controls panel", null, 0, 0);
		Text("Controls help", panel.transform, 400, 450, "Left stick moves, right stick attacks, shoulders and right trigger choose the attack");
		ButtonOpenGameObject controls = Button("Controls", menu.transform, 400, 250).AddComponent<ButtonOpenGameObject>();
		controls.faderSprite = fader;
		controls.gameObjectToOpen = panel;
		controls.shouldToogle = true;
		ButtonOpenGameObject back = Button("Back", panel.transform, 400, 100).AddComponent<ButtonOpenGameObject>();
		back.faderSprite = fader;
		back.gameObjectToOpen = menu;
		back.shouldCloseSelf = true;
		back.ownObjectToClose = panel;
		// The panel is deactivated last, after its children were added and woken, so it starts
		// hidden yet its scripts' Awake has already run.
		panel.SetActive(false);
	}

	static void Game(){
		GameObject audio = Make("AudioManager", null, 0, 0);
		AudioManager sounds = audio.AddComponent<AudioManager>();
		sounds.punchAudio = audio.AddComponent<AudioSource>();
		sounds.punchSounds = Clips("Punch1", "Punch2");
		sounds.kickAudio = audio.AddComponent<AudioSource>();
		sounds.kickSounds = Clips("Kick1", "Kick2");
		sounds.animalAudio = audio.AddComponent<AudioSource>();
		sounds.animalSounds = Clips("Chicken", "Goat");
		sounds.announcerAudio = audio.AddComponent<AudioSource>();
		// Gives one clip per member of AudioManager.Announcements, named after it, in the order
		// Enum.GetNames returns (ascending value), so a clip's index matches its member's place in
		// that order.
		sounds.announcementSounds = Clips(Enum.GetNames(typeof(AudioManager.Announcements)));
		sounds.hitAudio = audio.AddComponent<AudioSource>();
		sounds.hitSounds = Clips("Hit1", "Hit2");

		tk2dSprite fade = Sprite("Intro fade", null, 0, 0, "White");
		FadeOut intro = fade.gameObject.AddComponent<FadeOut>();
		intro.fadeTime = 1;
		intro.fadeSprite = fade;

		// The HUD has a slot for each player along the top; the spawns are the corners of a square.
		PlayerManager players = Make("PlayerManager", null, 0, 0).AddComponent<PlayerManager>();
		players.playerHUDStates = new GameObject[4];
		players.playerSpawns = new Transform[4];
		players.playerDead = new Transform[4];
		players.fistHUD = new GameObject[4];
		players.footHUD = new GameObject[4];
		players.specialHUD = new GameObject[4];
		players.playerEnduranceProgress = new tk2dUIProgressBar[4];
		players.playerHealthProgress = new tk2dUIProgressBar[4];
		for(int i = 0; i < 4; i++){
			string n = " " + (i + 1);
			// Slot x positions are -6, -2, 2 and 6, four units apart across the top.
			float x = i * 4 - 6;
			players.playerHUDStates[i] = Text("Join" + n, null, x, 5, "Press A to join").gameObject;
			// Spawn x is -1 for even i and 1 for odd i; integer division gives y 1 for i 0 and 1,
			// and -1 for i 2 and 3. The spawns are (-1, 1), (1, 1), (-1, -1) and (1, -1).
			players.playerSpawns[i] = Make("Spawn" + n, null, i % 2 * 2 - 1, 1 - i / 2 * 2).transform;
			players.playerDead[i] = Hidden(Sprite("Dead" + n, null, x, 4, "Dead")).transform;
			players.fistHUD[i] = Hidden(Sprite("Fist" + n, null, x, 3, "Fist"));
			players.footHUD[i] = Hidden(Sprite("Foot" + n, null, x, 3, "Foot"));
			players.specialHUD[i] = Hidden(Sprite("Special" + n, null, x, 3, "Special"));
			players.playerEnduranceProgress[i] = Make("Endurance" + n, null, x, 4.5f).AddComponent<tk2dUIProgressBar>();
			players.playerHealthProgress[i] = Make("Health" + n, null, x, 4.7f).AddComponent<tk2dUIProgressBar>();
		}

		GameManager game = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
		game.introFadeOut = intro;
		game.playerManager = players;
		game.gameOverScreen = Make("Game over", null, 0, 0);
		game.playerGameOver = Text("Winner", game.gameOverScreen.transform, 0, 0, "");
		game.gameOverScreen.SetActive(false);
		game.characterSelectTutorial = Text("Tutorial", null, 0, -4, "Press A to join, Y for a keyboard player, Start to fight").gameObject;
		game.countdown = Text("Countdown", null, 0, 0, "");
		game.countdown.gameObject.SetActive(false);

		Sprite("Title", null, 0, 3, "Title").gameObject.AddComponent<DestroySelf>().destroyTime = 3;
	}

	// Each attack rests outside the player's own box and reaches the next spawn.
	static GameObject Player(){
		GameObject player = Make("Player", null, 0, 0);
		player.tag = "Player";
		player.AddComponent<tk2dSprite>().SetSprite("Player");
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();

		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.playerObject = player.transform;
		movement.shadowObject = Sprite("Shadow", player.transform, 0, -0.2f, "Shadow").transform;
		movement.moveSpeed = 2;

		PlayerAttack attack = player.AddComponent<PlayerAttack>();
		attack.playerObject = player.transform;
		attack.colours = new Color[] {new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 1)};
		attack.attackTypeSpriteNames = new string[] {"Punch", "Kick", "Special"};
		attack.forwardAttack = Direction(player, "Forward", 0, 1, out attack.forwardSprite, out attack.forwardSpriteOutline);
		attack.backwardAttack = Direction(player, "Backward", 0, -1, out attack.backwardSprite, out attack.backwardSpriteOutline);
		attack.leftAttack = Direction(player, "Left", -1, 0, out attack.leftSprite, out attack.leftSpriteOutline);
		attack.rightAttack = Direction(player, "Right", 1, 0, out attack.rightSprite, out attack.rightSpriteOutline);
		return player;
	}

	static Attack Direction(GameObject player, string name, float x, float y, out tk2dSprite sprite, out tk2dSprite outline){
		// Attack, start marker and end marker are children of the player, so they move with it.
		// The attack and start sit 0.8 units out along (x, y) and the end 1.6 units out; forward
		// gives (0, 0.8) and (0, 1.6).
		Attack attack = Make(name + " attack", player.transform, x * 0.8f, y * 0.8f).AddComponent<Attack>();
		attack.startPosition = Make(name + " start", player.transform, x * 0.8f, y * 0.8f).transform;
		attack.endPosition = Make(name + " end", player.transform, x * 1.6f, y * 1.6f).transform;
		attack.attackTime = 0.3f;
		Collider box = attack.gameObject.AddComponent<Collider>();
		// Overlap with a size-one player box needs a centre distance under (1 + 0.5) / 2 = 0.75.
		// At 0.8 the box stays apart from its own player. Moved to the end marker, it is 0.4 from
		// a player two units away, so it overlaps.
		box.size = new Vector3(0.5f, 0.5f, 1);
		box.isTrigger = true;
		sprite = attack.gameObject.AddComponent<tk2dSprite>();
		outline = Sprite(name + " outline", attack.transform, 0, 0, null);
		return attack;
	}

	static GameObject Button(string name, Transform parent, float x, float y){
		// The label text is the button's name. Under the one-to-one camera the 200 by 60 collider
		// is in pixels, so Controls at (400, 250) takes pointers from x 300 to 500 and y 220 to
		// 280 while the menu is at its origin.
		GameObject button = Text(name, parent, x, y, name).gameObject;
		button.tag = "MenuButton";
		button.AddComponent<Collider>().size = new Vector3(200, 60, 1);
		button.AddComponent<GenericButton>();
		return button;
	}

	static GameObject Make(string name, Transform parent, float x, float y){
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	static tk2dSprite Sprite(string name, Transform parent, float x, float y, string sprite){
		tk2dSprite made = Make(name, parent, x, y).AddComponent<tk2dSprite>();
		made.SetSprite(sprite);
		return made;
	}

	static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text){
		tk2dTextMesh made = Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
		made.text = text;
		return made;
	}

	static GameObject Hidden(Component shown){
		shown.gameObject.SetActive(false);
		return shown.gameObject;
	}

	static AudioClip[] Clips(params string[] names){
		return Array.ConvertAll(names, name => new AudioClip(name));
	}
}
