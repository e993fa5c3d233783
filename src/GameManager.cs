using UnityEngine;
using System.Collections;
using XInputDotNetPure; // Required in C#

public class GameManager : MonoBehaviour {

	/// <summary>
	/// The screens run in a cycle: PlayerSelect, then IntroGame for the countdown, then Game, then
	/// GameOver, and back to PlayerSelect.
	/// </summary>
	public enum GameStates{
		PlayerSelect,
		IntroGame,
		Game,
		GameOver
	};

	/// <summary>
	/// This is static, so PlayerAttack, PlayerMovement and PlayerManager read the current state
	/// without holding a reference.
	/// </summary>
	public static GameStates currentState;
	/// <summary>
	/// PlayerManager raises this count when a player joins and PlayerAttack lowers it on death. The
	/// match ends when it drops to 1 or fewer.
	/// </summary>
	public static int playersAmount;

	public FadeOut introFadeOut;
	public PlayerManager playerManager;
	public GameObject gameOverScreen;
	public tk2dTextMesh playerGameOver;
	public GameObject characterSelectTutorial;
	private GamePadState state;
	private GamePadState prevState;
	public tk2dTextMesh countdown;
	private double startTime;
	private bool hasPlayedFight;

	// Use this for initialization
	void Start () {
		AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.TitleKickPunch);
	}

	private IEnumerator PlayClap(){
		yield return new WaitForSeconds(2f);
		AudioManager.audioManager.PlayAnnoucements (AudioManager.Announcements.TheClap);
	}

	// Update is called once per frame
	void Update () {
		// The previous pad state is kept so a Start press counts on release: Pressed in the last
		// frame, Released in this one.
		prevState = state;
		state = GamePad.GetState (PlayerIndex.One);

		if(currentState == GameStates.Game){
			if(playersAmount <= 1){
				currentState = GameStates.GameOver;
				
				// Activates the game over screen and gets the name of the remaining player
				// With no player left, as when the last two die together, nobody wins.
				GameObject lastPlayer = GameObject.FindGameObjectWithTag("Player");
				string playerRemaining = lastPlayer != null ? lastPlayer.name : "Nobody";
				gameOverScreen.SetActive(true);
				playerGameOver.text = playerRemaining + " Wins!";

				// Seperates the player name into 2, to get their number
				string[] playerTokens = playerRemaining.Split(' ');
				// Names have the form "Player N", set by PlayerManager; "Nobody" has no number.
				int playerNumber = playerTokens.Length > 1 ? int.Parse(playerTokens[1]) : 0;
				
				if(playerNumber == 1){
					AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Player1Win);
				}else if(playerNumber == 2){
					AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Player2Win);
				}else if(playerNumber == 3){
					AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Player3Win);
				}else if(playerNumber == 4){
					AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Player4Win);
				}

				StartCoroutine(PlayClap());
			}
		}

		// If we're looking at the first state
		if(currentState == GameStates.PlayerSelect){
			if(prevState.Buttons.Start == ButtonState.Pressed){
				if(state.Buttons.Start == ButtonState.Released){
					characterSelectTutorial.SetActive(false);
					currentState = GameStates.IntroGame;
					startTime = Time.time;
					countdown.gameObject.SetActive(true);
					AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.ThreeTwoOne);
				}
			}
		}

		// If we're looking at the game over state
		if(currentState == GameStates.GameOver){
			if(prevState.Buttons.Start == ButtonState.Pressed){
				if(state.Buttons.Start == ButtonState.Released){
					currentState = GameStates.PlayerSelect;
					characterSelectTutorial.SetActive(true);
					gameOverScreen.SetActive(false);
					startTime = Time.time;
					playersAmount = 0;
					hasPlayedFight = false;
					introFadeOut.Reset();
					playerManager.Reset();
				}
			}
		}

		// Handles the logic for the intro countdown
		if(currentState == GameStates.IntroGame){
			// For example, at 0.5 seconds the text shows 3, at 2.9 it shows 1, from 3 to 4 it
			// shows FIGHT!, and after 4 seconds the game starts.
			if(Time.time - startTime > 4){
				countdown.gameObject.SetActive(false);
				currentState = GameStates.Game;
			}else{
				int time = (int)(Time.time - startTime);
				//FIGHT
				if(time >= 3){
					// This flag stops the Fight announcement repeating on every frame of the
					// FIGHT! second. It is cleared when the game goes back to PlayerSelect.
					if(!hasPlayedFight){
						hasPlayedFight = true;
						AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Fight);
					}
					countdown.text = "FIGHT!";
				}else{
					countdown.text = (3-time).ToString();
				}
			}
		}
	}
}
