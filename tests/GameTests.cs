/*
 * xUnit makes a new GameTests for each test, and the constructor resets the static state that
 * would otherwise carry over: registered levels, the sound and level logs, the quit flag, the
 * pads, and GameManager's state and player count. The assembly attribute runs the tests one at a
 * time because all of that state is global. Most tests type the example's commands through
 * Program.Do, so queued mouse and key input reaches the game one frame later and each wait steps
 * whole frames of 1/60 s. A few tests call Host.Step or a script's method directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's own levels and plays them with its typed commands, as a player would.
/// </summary>
public class GameTests {
	readonly List<string> sounds = new List<string>();
	readonly List<string> levels = new List<string>();

	public GameTests(){
		Levels.Register();
		Host.onSound = sounds.Add;
		Host.onLevel = levels.Add;
		Host.quit = false;
		GamePad.states = new GamePadState[4];
		GameManager.currentState = GameManager.GameStates.PlayerSelect;
		GameManager.playersAmount = 0;
	}

	static void Do(params string[] lines){
		foreach(string line in lines) Program.Do(line);
	}

	/// <summary>
	/// GameObject.Find skips inactive, destroyed and prefab objects, so null here means hidden or
	/// gone as well as never made.
	/// </summary>
	static GameObject Find(string name){
		return GameObject.Find(name);
	}

	static T Get<T>(string name){
		return Find(name).GetComponent<T>();
	}

	static void Click(int x, int y){
		// Each step waits 0.05 s, three frames, so the pointer move, the press and the release
		// each land in different frames.
		Do("mouse " + x + " " + y, "wait 0.05", "mouse down", "wait 0.05", "mouse up", "wait 0.05");
	}

	// Joins the pads and counts down into the Game state.
	static void Fight(int pads){
		Host.LoadLevel("Game");
		for(int i = 1; i <= pads; i++) Do("pad " + i + " connect");
		// Start is held for 0.1 s, six frames. The 4.1 s after release matches the span after
		// which StartCountsDownThenTheGameBegins finds the Game state.
		Do("pad 1 press Start", "wait 0.1", "pad 1 release Start", "wait 4.1");
	}

	// The icons shown in HUD slot 1 and the damage of the player's four attacks.
	static string Choice(PlayerAttack player){
		string shown = "";
		foreach(string icon in new[] {"Fist 1", "Foot 1", "Special 1"}) shown += Find(icon) != null ? icon + " " : "";
		foreach(Attack attack in new[] {player.forwardAttack, player.backwardAttack, player.leftAttack, player.rightAttack}) shown += attack.currentDamage + " ";
		return shown;
	}

	[Fact]
	public void PointerScalesAButtonAndAReleaseOnItFires(){
		Host.LoadLevel("Menu");
		int fired = 0;
		Get<GenericButton>("Controls").releaseHandler += (sender, e) => fired++;
		// The pointer at (400, 250) lies on the Controls button's starting position inside its 200
		// by 60 box, so one wait of hover is enough to check the 1.1 scale.
		Do("mouse 400 250", "wait 0.05");
		Assert.Equal(1.1f, Find("Controls").transform.localScale.x);
		Do("mouse down", "wait 0.05", "mouse up", "wait 0.05");
		Assert.Equal(1, fired);
		Do("mouse 100 100", "wait 0.05");
		Assert.Equal(1f, Find("Controls").transform.localScale.x);
	}

	[Fact]
	public void PlayFadesToWhiteThenLoadsTheGame(){
		Host.LoadLevel("Menu");
		Click(400, 350);
		Do("wait 0.2");
		// LoadLevel logged Menu, so a single entry means Game has not loaded yet; 0.3 s later Game
		// is the second entry.
		Assert.InRange(Get<tk2dSprite>("Fader").color.a, 0.4f, 0.6f);
		Assert.Single(levels);
		Do("wait 0.3");
		Assert.Equal("Game", levels[1]);
		Assert.NotNull(Find("GameManager"));
	}

	[Fact]
	public void ControlsFadesOutAndBackThenOpensThePanelThatBackCloses(){
		Host.LoadLevel("Menu");
		Click(400, 250);
		Do("wait 0.6");
		Assert.InRange(Get<tk2dSprite>("Fader").color.a, 0.5f, 0.9f);
		// Back is a child of the panel, so Find returns null for it while the panel is closed.
		Assert.Null(Find("Back"));
		Do("wait 0.5");
		Assert.Null(Find("Fader"));
		Click(400, 100);
		Do("wait 1");
		Assert.Null(Find("Back"));
	}

	[Fact]
	public void MenuFollowsThePointer(){
		Host.LoadLevel("Menu");
		// z 7 is set so the assert can check that following the pointer leaves z unchanged.
		Find("Menu").transform.position = new Vector3(0, 0, 7);
		Do("mouse 600 150", "wait 0.05");
		Vector3 at = Find("Menu").transform.position;
		Assert.Equal((5f, -2.5f, 7f), (at.x, at.y, at.z));
	}

	[Fact]
	public void BackgroundFillsTheScreen(){
		Host.LoadLevel("Menu");
		Do("wait 0.05");
		Rect inset = Get<GUITexture>("Background").pixelInset;
		Assert.Equal((0f, 0f, 800f, 600f), (inset.x, inset.y, inset.width, inset.height));
	}

	[Fact]
	public void OpeningAnnouncesFadesInAndDropsTheTitle(){
		Do("wait 2");
		Host.LoadLevel("Game");
		Do("wait 0.5");
		Assert.Equal(new[] {"TitleKickPunch"}, sounds);
		Assert.InRange(Get<tk2dSprite>("Intro fade").color.a, 0.4f, 0.6f);
		Do("wait 0.6");
		Assert.Null(Find("Intro fade"));
		Assert.NotNull(Find("Title"));
		Do("wait 2");
		Assert.Null(Find("Title"));
	}

	[Fact]
	public void PadsJoinInTurnAndEscapeQuits(){
		Host.LoadLevel("Game");
		Do("pad 2 connect", "wait 0.05", "pad 1 connect", "wait 0.05");
		Transform first = Find("Player 1").transform;
		Assert.Equal(1, first.GetComponent<PlayerAttack>().playerIndex);
		Assert.Equal((-1f, 1f), (first.position.x, first.position.y));
		PlayerAttack second = Get<PlayerAttack>("Player 2");
		Assert.Same(Get<tk2dUIProgressBar>("Health 2"), second.healthBar);
		Assert.Equal("Dead 2 Foot 2", second.deathObject.name + " " + second.fistObject.name);
		Assert.Null(Find("Join 2"));
		Assert.Equal(new[] {"TitleKickPunch", "PlayerOneJoin", "PlayerTwoJoin"}, sounds);
		Assert.Equal(2, GameManager.playersAmount);
		Do("key Escape", "wait 0.05");
		Assert.True(Host.quit);
	}

	[Fact]
	public void StartCountsDownThenTheGameBegins(){
		Host.LoadLevel("Game");
		Do("pad 1 connect", "pad 2 connect", "pad 1 press Start", "wait 0.1", "pad 1 release Start", "wait 0.5");
		Assert.Null(Find("Tutorial"));
		Assert.Equal("3", Get<tk2dTextMesh>("Countdown").text);
		Assert.Contains("ThreeTwoOne", sounds);
		Do("wait 3.6");
		Assert.Null(Find("Countdown"));
		Assert.Equal(GameManager.GameStates.Game, GameManager.currentState);
		Assert.Single(sounds, "Fight");
	}

	[Fact]
	public void LeftStickSpeedsThePlayerUpAndTurnsIt(){
		Fight(2);
		PlayerMovement movement = Get<PlayerMovement>("Player 1");
		Transform player = movement.playerObject;
		// Player 1 starts at spawn y 1, so a final y of 1.3 to 1.4 means it moved 0.3 to 0.4 units
		// up over these 0.6 s. The shadow keeps the -0.2 offset it was given in the prefab.
		Do("pad 1 left 0 1", "wait 0.5", "pad 1 left 0 0", "wait 0.1");
		Assert.Equal(1f, player.GetComponent<Rigidbody>().velocity.y, 3);
		Assert.InRange(player.position.y, 1.3f, 1.4f);
		Assert.Equal(90f, player.eulerAngles.z, 3);
		Assert.Equal(player.position.y - 0.2f, movement.shadowObject.position.y, 3);
	}

	[Fact]
	public void ShouldersAndTriggerChooseTheAttack(){
		Fight(2);
		PlayerAttack player = Get<PlayerAttack>("Player 1");
		Do("pad 1 press RightShoulder", "wait 0.05", "pad 1 release RightShoulder", "wait 0.05");
		Assert.Equal("Foot 1 25 25 25 25 ", Choice(player));
		Do("pad 1 trigger 0.9", "wait 0.05");
		Assert.Equal("Special 1 50 50 50 50 ", Choice(player));
		Do("pad 1 trigger 0", "wait 0.05");
		Assert.Equal("Foot 1 25 25 25 25 ", Choice(player));
		Do("pad 1 press LeftShoulder", "wait 0.05", "pad 1 release LeftShoulder", "wait 0.05");
		Assert.Equal("Fist 1 10 10 10 10 ", Choice(player));
	}

	[Fact]
	public void RightStickFiresThatDirectionsAttack(){
		Fight(2);
		PlayerAttack player = Get<PlayerAttack>("Player 1");
		Do("pad 1 right 0 1");
		// Steps one frame at a time, up to 20, so the stick is released in the frame right after
		// the attack starts rather than at the end of a wait.
		for(int i = 0; i < 20 && !player.forwardAttack.isAttack(); i++) Host.Step();
		Do("pad 1 right 0 0");
		Host.Step();
		Assert.Equal(0.8f, player.enduranceBar.Value);
		Assert.Equal(new[] {"Punch", "PunchOutline"}, new[] {player.forwardSprite.spriteName, player.forwardSpriteOutline.spriteName});
		Assert.Equal(player.colours[0], player.forwardSprite.color);
		Assert.Contains(sounds, sound => sound.StartsWith("Punch"));
		// Player 1 is at y 1, so the forward attack rests at 1 + 0.8 = 1.8 and its end marker is
		// at 1 + 1.6 = 2.6. The asserts expect it between 2 and 2.6 mid-attack and back at 1.8
		// afterwards.
		Do("wait 0.15");
		Assert.InRange(player.forwardAttack.transform.position.y, 2f, 2.6f);
		Do("wait 0.6");
		Assert.Equal(1.8f, player.forwardAttack.transform.position.y, 3);
		Assert.Equal(1f, player.enduranceBar.Value);
	}

	[Fact]
	public void AKickThatEntersAnotherPlayerHurtsAndKnocksOut(){
		Fight(2);
		// Player 1 at (-1, 1) kicks right toward Player 2 at (1, 1). At the end marker the attack
		// is at x 0.6, 0.4 away, and 0.4 × 2 = 0.8 is under 1 + 0.5, so the trigger overlaps. At
		// rest, at x -0.2, it is 1.2 away and does not.
		Do("pad 1 press RightShoulder", "wait 0.05", "pad 1 release RightShoulder", "pad 1 right 1 0", "wait 0.5");
		Assert.Equal(0.75f, Get<PlayerAttack>("Player 2").healthBar.Value);
		Assert.Contains(sounds, sound => sound.StartsWith("Hit") || sound == "Chicken" || sound == "Goat");
		Do("wait 2.5");
		Assert.Null(Find("Player 2"));
		Assert.NotNull(Find("Dead 2"));
		Assert.Contains(sounds, sound => Array.IndexOf(new[] {"Anihilated", "Defeated", "Knockout", "KO"}, sound) >= 0);
		Assert.Equal(1, GameManager.playersAmount);
	}

	[Fact]
	public void TheLastPlayerStandingWins(){
		Fight(2);
		Get<PlayerAttack>("Player 1").TakeDamage(100);
		Do("wait 0.05");
		Assert.Equal("Player 2 Wins!", Get<tk2dTextMesh>("Winner").text);
		Assert.Equal("Player2Win", sounds[^1]);
		Do("wait 1.9");
		Assert.DoesNotContain("TheClap", sounds);
		Do("wait 0.2");
		Assert.Equal("TheClap", sounds[^1]);
	}

	[Fact]
	public void StartAtGameOverGoesBackToJoining(){
		Fight(2);
		GameObject first = Find("Player 1");
		Get<PlayerAttack>("Player 2").TakeDamage(100);
		// Both pads are disconnected before Start so that no pad rejoins as soon as joining
		// reopens; pad 1 reconnects only afterwards.
		Do("wait 0.05", "pad 1 disconnect", "pad 2 disconnect", "pad 1 press Start", "wait 0.05", "pad 1 release Start", "wait 0.05");
		Assert.Equal(GameManager.GameStates.PlayerSelect, GameManager.currentState);
		Assert.False(first.activeInHierarchy);
		foreach(string shown in new[] {"Tutorial", "Join 1", "Join 2"}) Assert.NotNull(Find(shown));
		foreach(string hidden in new[] {"Game over", "Dead 2", "Fist 1", "Player 1"}) Assert.Null(Find(hidden));
		Assert.InRange(Get<tk2dSprite>("Intro fade").color.a, 0.9f, 1f);
		Do("pad 1 connect", "wait 1");
		Assert.NotNull(Find("Player 1"));
		Assert.Null(Find("Intro fade"));
	}

	[Fact]
	public void HitTakesEnduranceButNeverBelowZero(){
		Fight(2);
		PlayerAttack player = Get<PlayerAttack>("Player 1");
		player.Hit(30);
		Host.Step();
		Assert.Equal(0.7f, player.enduranceBar.Value);
		player.Hit(150);
		Host.Step();
		Assert.Equal(0f, player.enduranceBar.Value);
	}

	[Fact]
	public void CountdownShowsTheNumberOfEachSecond(){
		Host.LoadLevel("Game");
		Do("pad 1 press Start", "wait 0.1", "pad 1 release Start");
		string texts = "";
		// After Start is released these waits add up to 0.9, 1.1, 2.1 and 3.1 s, that is 1.0, 1.2,
		// 2.2 and 3.2 s after the press, sampling each shown number once.
		foreach(string wait in new[] {"0.9", "0.2", "1", "1"}){
			Do("wait " + wait);
			texts += Get<tk2dTextMesh>("Countdown").text + " ";
		}
		Assert.Equal("3 2 1 FIGHT! ", texts);
	}

	[Fact]
	public void AnAttackWithoutTheEnduranceIsRefused(){
		Fight(2);
		PlayerAttack player = Get<PlayerAttack>("Player 1");
		// Hit(100) empties the endurance, so the full trigger and forward stick, which would
		// choose a special, start no attack.
		player.Hit(100);
		Do("pad 1 trigger 1", "pad 1 right 0 1", "wait 0.3");
		Assert.False(player.forwardAttack.isAttack());
		Assert.DoesNotContain(sounds, sound => sound.StartsWith("Punch"));
	}

	[Fact]
	public void DeathComesAtExactlyZeroHealthAndNotAbove(){
		Fight(2);
		PlayerAttack second = Get<PlayerAttack>("Player 2");
		second.TakeDamage(99);
		Assert.True(second.gameObject.activeSelf);
		second.TakeDamage(1);
		Assert.False(second.gameObject.activeSelf);
		Assert.Equal(1, GameManager.playersAmount);
	}

	[Fact]
	public void TheKeyboardPlayerJoinsOnce(){
		Host.LoadLevel("Game");
		for(int i = 0; i < 2; i++) Do("pad 1 press Y", "wait 0.05", "pad 1 release Y", "wait 0.05");
		Assert.Equal(5, Get<PlayerMovement>("Player 1").playerIndex);
		Assert.Null(Find("Player 2"));
		Assert.Equal(1, GameManager.playersAmount);
	}

	[Fact]
	public void NoMoreThanFourJoin(){
		// The keyboard player first, then four pads in one frame: the fourth join stops the last pad.
		Host.LoadLevel("Game");
		Do("pad 1 press Y", "wait 0.05", "pad 1 release Y", "pad 1 connect", "pad 2 connect", "pad 3 connect", "pad 4 connect", "wait 0.05");
		Assert.Null(Find("Player 5"));
		Assert.Equal(4, GameManager.playersAmount);

		// playersAmount is static and Host.LoadLevel does not touch it, so the second half clears
		// it by hand.
		GameManager.playersAmount = 0;
		Host.LoadLevel("Game");
		Do("pad 1 connect", "pad 2 connect", "pad 3 connect", "pad 4 connect", "pad 1 press Y", "wait 0.05", "pad 1 release Y", "wait 0.05");
		Assert.NotNull(Find("Player 4"));
		Assert.Null(Find("Player 5"));
		Assert.Equal(4, GameManager.playersAmount);
	}

	[Fact]
	public void APressReleasedAwayFromTheButtonFiresNothing(){
		Host.LoadLevel("Menu");
		int fired = 0;
		Get<GenericButton>("Play").releaseHandler += (sender, e) => fired++;
		// The release lands while the pointer is at (100, 100), off the button. The second pass
		// then sends a release over the button with no press before it.
		Do("mouse 400 350", "wait 0.05", "mouse down", "wait 0.05", "mouse 100 100", "mouse up", "wait 0.05");
		Do("mouse 400 350", "wait 0.05", "mouse up", "wait 0.05");
		Assert.Equal(0, fired);
	}

	[Fact]
	public void GetAngleMapsEachQuarterIntoZeroTo360(){
		// PlayerMovement is made with new, outside any GameObject, to call getAngle alone. Each
		// point lies one unit diagonally from the origin into a different quarter.
		PlayerMovement movement = new PlayerMovement();
		string angles = "";
		foreach(var (x, y) in new[] {(1, 1), (-1, 1), (-1, -1), (1, -1)}){
			angles += Math.Round(movement.getAngle(new Vector3(x, y, 0), Vector3.zero)) + " ";
		}
		Assert.Equal("45 135 225 315 ", angles);
	}
}
