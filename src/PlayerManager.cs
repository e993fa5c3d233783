/*
 * Lets up to four players join on the player select screen, either by Y on the first gamepad or by
 * a connected gamepad's A button. Each join spawns the Player prefab from Resources and wires its
 * PlayerAttack to that slot's HUD bars, icons, death marker and spawn point. Each join also raises
 * GameManager.playersAmount, which PlayerAttack lowers on each death and GameManager checks to end
 * a round. GameManager calls Reset to clear the joins for a new round.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerManager : MonoBehaviour {

	public GameObject[] playerHUDStates;
	public Transform[] playerSpawns;
	public Transform[] playerDead;
	public tk2dUIProgressBar[] playerEnduranceProgress;
	public tk2dUIProgressBar[] playerHealthProgress;

	public GameObject[] fistHUD;
	public GameObject[] footHUD;
	public GameObject[] specialHUD;

	private GamePadState state;
	private GamePadState prevState;
	/// <summary>
	/// Slots 0-3 hold the gamepad index that joined and slot 4 holds the Y-button player; -1 means
	/// not joined yet.
	/// </summary>
	private int[] currentControlers = new int[] {-1,-1,-1,-1, -1};
	/// <summary>
	/// Both the count of joined players and the slot the next one takes, from 0 to 3.
	/// </summary>
	private int currentPlayers = 0;
	
	private double lastStart;
	// Use this for initialization
	void Start () {
		lastStart = Time.time;
	}

	private void PlayJoin(){
		// Reads currentPlayers before the caller increments it, so the first join (0) plays
		// PlayerOneJoin.
		if(currentPlayers == 0){
			AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.PlayerOneJoin);
		}else if(currentPlayers == 1){
			AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.PlayerTwoJoin);
		}else if(currentPlayers == 2){
			AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.PlayerThreeJoin);
		}else if(currentPlayers == 3){
			AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.PlayerFourJoin);
		}
	}

	public void Reset(){
		lastStart = Time.time;
		currentPlayers = 0;
		GameObject[] playerList = GameObject.FindGameObjectsWithTag("Player");
		for(int i = 0; i < playerList.Length; i++){
			Destroy(playerList[i]);
		}

		// Clearing every slot lets each input join again in the next round.
		for(int i = 0; i < currentControlers.Length; i++){
			currentControlers[i] = -1;
		}

		for(int i = 0; i < playerDead.Length; i++){
			playerDead[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < playerHUDStates.Length; i++){
			playerHUDStates[i].SetActive(true);
		}

		for(int i = 0; i < fistHUD.Length; i++){
			fistHUD[i].SetActive(false);
		}

		for(int i = 0; i < footHUD.Length; i++){
			footHUD[i].SetActive(false);
		}

		for(int i = 0; i < specialHUD.Length; i++){
			specialHUD[i].SetActive(false);
		}
	}

	void Update () {		
		if(GameManager.currentState == GameManager.GameStates.PlayerSelect){
			// Quitting is only possible on the player select screen.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit ();
			}

			if(currentPlayers < 4){

				// prevState and state together detect Y held on one frame and released on the
				// next, so one press joins once.
				prevState = state;
				state = GamePad.GetState(PlayerIndex.One);
				
				// if we are pressing y on the mouse (keyboard), once
				if(prevState.Buttons.Y == ButtonState.Pressed && currentControlers[4] == -1){
					if(state.Buttons.Y == ButtonState.Released){
						GameObject player = (GameObject)Instantiate(Resources.Load("Player"));
						PlayerAttack playerAttack = player.GetComponent<PlayerAttack>();
						
						// Index 5 marks the keyboard player. currentControlers[4] is set so Y joins
						// only once.
						player.GetComponent<PlayerMovement>().playerIndex = 5;
						// GameManager splits this name on the space to pick the winner
						// announcement, so it must keep the form "Player N".
						player.name = "Player " + (currentPlayers+1);
						playerAttack.playerIndex = 5;
						playerAttack.enduranceBar = playerEnduranceProgress[currentPlayers];
						playerAttack.healthBar = playerHealthProgress[currentPlayers];
						
						playerAttack.kickObject = fistHUD[currentPlayers];
						playerAttack.fistObject = footHUD[currentPlayers];
						playerAttack.specialObject = specialHUD[currentPlayers];
						playerAttack.deathObject = playerDead[currentPlayers].gameObject;
						// PlayerAttack.Start uses this as its index into colours, so each slot
						// gets its own tint.
						playerAttack.playerGameID = currentPlayers;
						
						GameManager.playersAmount++;
						
						player.transform.position = playerSpawns[currentPlayers].position;
						
						// Plays the audio for the player joining
						PlayJoin();
						
						//sets the playerHUD to display the player's status
						playerHUDStates[currentPlayers].SetActive(false);
						currentControlers[4] = 5;
						currentPlayers++;
					}
				}
			
		
				// cycle through all controllers connected
				for (int i = 0; i < 4 ; i++) {
					PlayerIndex playerIndex = ( PlayerIndex ) i;
					// A fresh local read per controller, separate from the fields used for the Y
					// edge check.
					GamePadState state = GamePad.GetState( playerIndex );

					// if this controller is connected
					if ( state.IsConnected ) {
						// if the A button is released, this controller has not joined yet and a slot is free
						if(state.Buttons.A == ButtonState.Released && currentControlers[i]==-1 && currentPlayers < 4){
							// The repeated currentPlayers < 4 test matters here because an earlier
							// controller in this same loop may have taken the fourth slot.
							GameObject player = (GameObject)Instantiate(Resources.Load("Player"));
							PlayerAttack playerAttack = player.GetComponent<PlayerAttack>();

							player.GetComponent<PlayerMovement>().playerIndex = i;
							player.name = "Player " + (currentPlayers+1);
							playerAttack.playerIndex = i;
							playerAttack.enduranceBar = playerEnduranceProgress[currentPlayers];
							playerAttack.healthBar = playerHealthProgress[currentPlayers];
							
							playerAttack.kickObject = fistHUD[currentPlayers];
							playerAttack.fistObject = footHUD[currentPlayers];
							playerAttack.specialObject = specialHUD[currentPlayers];
							playerAttack.deathObject = playerDead[currentPlayers].gameObject;
							playerAttack.playerGameID = currentPlayers;

							GameManager.playersAmount++;

							// Plays the audio for the player joining
							PlayJoin();

							player.transform.position = playerSpawns[currentPlayers].position;
							//sets the playerHUD to display the player's status
							playerHUDStates[currentPlayers].SetActive(false);
							// Marks controller i as joined so it does not spawn another player on
							// later frames.
							currentControlers[i] = i;
							currentPlayers++;
						}	
					}
				}
			}
		}
	}
}
