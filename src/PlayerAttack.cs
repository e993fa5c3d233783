using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// This handles one player's attack selection, endurance, health and directional attacks. Gamepad
/// input is read only while the game is in the Game state.
/// </summary>
public class PlayerAttack : MonoBehaviour {
	// Defines the different type of attacks
	public enum CurrentAttackType{Punch, Kick, Special};

	/// <summary>
	/// Values that are visible in the inspector
	/// </summary>
	/// <param name="playerObject">Player object.</param>
	public Transform playerObject;
	/// <summary>
	/// This is the XInput pad index. PlayerManager sets it from 0 to 3 for gamepads, or to 5 for
	/// the keyboard join.
	/// </summary>
	public int playerIndex;
	public int playerGameID;
	[HideInInspector]
	public tk2dUIProgressBar enduranceBar;
	[HideInInspector]
	public tk2dUIProgressBar healthBar;
	
	public int maxEndurence = 100;
	private int enduranceAmount;
	public int enduranceIncrement = 10;
	public int maxHealth = 100;
	private int healthAmount;
	public Color[] colours;
	[HideInInspector]
	public GameObject deathObject;
	[HideInInspector]
	public GameObject fistObject;
	[HideInInspector]
	public GameObject kickObject;
	[HideInInspector]
	public GameObject specialObject;	
	public Attack forwardAttack;
	public tk2dSprite forwardSprite;
	public tk2dSprite forwardSpriteOutline;
	
	public Attack backwardAttack;
	public tk2dSprite backwardSprite;
	public tk2dSprite backwardSpriteOutline;

	public Attack leftAttack;
	public tk2dSprite leftSprite;
	public tk2dSprite leftSpriteOutline;
	
	public Attack rightAttack;
	public tk2dSprite rightSprite;
	public tk2dSprite rightSpriteOutline;

	// Values with attributes
	public CurrentAttackType currentAttack;


	// Values that are not visible in the inspector
	private CurrentAttackType lastAttack;
	public int kickEnduranceCost = 10;
	public int punchEnduranceCost = 20;
	public int specialEnduranceCost = 100;
	
	public int kickDamage = 25;
	public int punchDamage = 10;
	public int specialDamage = 50;

	public string[] attackTypeSpriteNames;

	private GamePadState state;
	private GamePadState prevState;
	private Color ownColour;
	private double lastAttackTime;
	private double lastIncrement;

	// Use this for initialization
	void Start () {
		enduranceAmount = maxEndurence;
		healthAmount = maxHealth;
		// playerGameID is the join order from 0 to 3, so the colours array needs at least four
		// entries.
		ownColour = colours[playerGameID];
		playerObject.GetComponent<tk2dSprite>().color = ownColour;
	}

	/// <summary>
	/// Takes damage and checks if the player is dead or not
	/// </summary>
	/// <param name="damageAmount">Damage amount</param>
	public void TakeDamage(int damageAmount){
		// Death triggers when health reaches zero or below.
		healthAmount -= damageAmount;

		// For example, with 100 health: the 10th punch brings it to 0 and kills.
		if(healthAmount <= 0){
			// Evaluates the different annoucements from random numbers
			int rnd =  Random.Range(0, 100);
			// The random value splits the knockout announcements: 0-34 Anihilated (35%), 35-64
			// Defeated (30%), 65-84 Knockout (20%), and 85-99 KO (15%).
			if(rnd < 35){
				AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Anihilated);
			}else if(rnd < 65){
				AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Defeated);
			}else if(rnd < 85){
				AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.Knockout);
			}else{
				AudioManager.audioManager.PlayAnnoucements(AudioManager.Announcements.KO);
			}

			// The object deactivates itself, so TakeDamage cannot run for it again and the count
			// drops once per death.
			GameManager.playersAmount--;
			healthAmount = 0;
			
			deathObject.SetActive(true);
			this.gameObject.SetActive(false);
		}else{
			// Plays the audio if player is not killed
			// Randomnes between hit and animal hurt audio
			if(Random.Range(0,100) < 85){
				AudioManager.audioManager.PlayHit();
			}else{
				AudioManager.audioManager.PlayAnimal();
			}
		}
	}

	/// <summary>
	/// Hit the specified enduranceAmount.
	/// </summary>
	/// <param name="enduranceAmount">Endurance amount.</param>
	public void Hit(int enduranceAmount){		
		// Endurance is clamped at zero rather than going negative.
		this.enduranceAmount -= enduranceAmount;
		if (this.enduranceAmount < 0) {
			this.enduranceAmount = 0;
		}
	}

	/// <summary>
	/// Activates the damage required for that current attack
	/// </summary>
	/// <returns><c>true</c>, if plays audio and returns if works or not., <c>false</c> otherwise.</returns>
	private bool HitNormal(){
		// Checks if the user has enough energy
		if (state.Triggers.Right >= 0.9f && enduranceAmount - specialEnduranceCost >= 0) {
			AudioManager.audioManager.PlayPunch();
			enduranceAmount -= specialEnduranceCost;
			return true;
		}

		if(currentAttack == CurrentAttackType.Kick){
			if(enduranceAmount - kickEnduranceCost >= 0){
				AudioManager.audioManager.PlayKick();
				enduranceAmount -= kickEnduranceCost;
				return true;
			}
		}else if(currentAttack == CurrentAttackType.Punch){
			if(enduranceAmount - punchEnduranceCost >= 0){
				AudioManager.audioManager.PlayPunch();
				enduranceAmount -= punchEnduranceCost;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Changes the attack colour depending on the attack has selected
	/// </summary>
	private void ChangeAttackColour(){
		// A Punch and a Kick both use the player's colour, and Special uses red.
		Color kickColour = ownColour;
		Color punchColour = ownColour;
		Color specialColour = new Color(1,0,0);
		
		// The switch uses the attack type from this frame, which HitNormal has just checked.
		switch(currentAttack){
		case CurrentAttackType.Kick:{
			this.backwardSprite.color = kickColour;
			this.forwardSprite.color = kickColour;
			this.leftSprite.color = kickColour;
			this.rightSprite.color = kickColour;
		}break;
		case CurrentAttackType.Punch:{
			this.backwardSprite.color = punchColour;
			this.forwardSprite.color = punchColour;
			this.leftSprite.color = punchColour;
			this.rightSprite.color = punchColour;
		}break;
		case CurrentAttackType.Special:{
			this.backwardSprite.color = specialColour;
			this.forwardSprite.color = specialColour;
			this.leftSprite.color = specialColour;
			this.rightSprite.color = specialColour;
		}break;
		}
	}

	/// <summary>
	/// Sets the attack damage from the current attack used
	/// </summary>
	/// <param name="dmg">Dmg.</param>
	private void SetAttackDamage(int dmg){
		// All four directions share one damage value, so changing the selection changes the damage
		// of attacks already in motion.
		forwardAttack.currentDamage = dmg;
		backwardAttack.currentDamage = dmg;
		leftAttack.currentDamage = dmg;
		rightAttack.currentDamage = dmg;
	}

	// Update is called once per frame
	void Update () {
		if(GameManager.currentState == GameManager.GameStates.Game){
			prevState = state;
			// The cast needs playerIndex 0-3. Players created with index 5 fall outside the XInput
			// range.
			state = GamePad.GetState (( PlayerIndex ) playerIndex);

			// Check if we are selecting kick
			if(prevState.Buttons.RightShoulder == ButtonState.Pressed){
				if(state.Buttons.RightShoulder == ButtonState.Released){
					currentAttack = CurrentAttackType.Kick;
					lastAttack = CurrentAttackType.Kick;

					SetAttackDamage(kickDamage);

					fistObject.SetActive(false);
					kickObject.SetActive(true);
					specialObject.SetActive(false);
				}
			}

			// Check if we are selecting punch
			if(prevState.Buttons.LeftShoulder == ButtonState.Pressed){
				if(state.Buttons.LeftShoulder == ButtonState.Released){
					currentAttack = CurrentAttackType.Punch;
					lastAttack = CurrentAttackType.Punch;

					SetAttackDamage(punchDamage);

					fistObject.SetActive(true);
					kickObject.SetActive(false);
					specialObject.SetActive(false);
				}
			}

			// Press right trigger to activate
			if(state.Triggers.Right >= 0.9f){
				// Special is active only while the trigger is held. lastAttack is left unchanged,
				// so releasing the trigger brings back the last shoulder selection.
				currentAttack = CurrentAttackType.Special;

				SetAttackDamage(specialDamage);
				
				fistObject.SetActive(false);
				kickObject.SetActive(false);
				specialObject.SetActive(true);
			}else{
				currentAttack = lastAttack;

				// The HUD names are crossed: kickObject is given fistHUD and fistObject is given
				// footHUD. So a Kick turns on fistObject here, and a Punch turns on kickObject.
				fistObject.SetActive(false);
				kickObject.SetActive(false);
				specialObject.SetActive(false);
				
				// Handle the attack animation state
				if(currentAttack == CurrentAttackType.Kick){
					SetAttackDamage(kickDamage);
					
					fistObject.SetActive(true);
				}else{
					SetAttackDamage(punchDamage);

					kickObject.SetActive(true);
				}
			}
		
			
			// Update the UI
			healthBar.Value = (float)healthAmount/maxHealth;
			enduranceBar.Value = (float)enduranceAmount/maxEndurence;

			// Time increment to regenerate endurance
			if(Time.time - lastIncrement > 0.1f){
				lastIncrement = Time.time;

				// Increases the endurance amount only when it hasn't reached its maximum amount
				if(enduranceAmount + enduranceIncrement > maxEndurence){
					enduranceAmount = maxEndurence;
				}else{
					enduranceAmount += enduranceIncrement;			
				}
			}
			
			// Checks if the thumb sticks moved when the time is over the delay
			if(Time.time - lastAttackTime > 0.25f){
				lastAttackTime = Time.time;

				// Activate the direction pressed
				if(state.ThumbSticks.Right.X > 0.001f || state.ThumbSticks.Right.X < -0.001f || state.ThumbSticks.Right.Y > 0.001f || state.ThumbSticks.Right.Y < -0.001f){
					// Do up down first due to tolerance
					if(state.ThumbSticks.Right.X > -0.4f && state.ThumbSticks.Right.X < 0.4f){
						// Check down
						if(state.ThumbSticks.Right.Y < 0){
							// A direction whose attack is still moving is skipped, so no endurance
							// is spent on it.
							if(!backwardAttack.isAttack()){
								if(HitNormal()){
									ChangeAttackColour();
									// The sprite array is indexed by the attack type, so it needs
									// entries in the order Punch, Kick, Special.
									backwardSprite.SetSprite(attackTypeSpriteNames[(int)currentAttack]);
									backwardSpriteOutline.SetSprite(attackTypeSpriteNames[(int)currentAttack] + "Outline");

									backwardAttack.Activate(false, true);
								}
							}
						// Check up
						}else{
							if(!forwardAttack.isAttack()){
								if(HitNormal()){
									ChangeAttackColour();
									forwardSprite.SetSprite(attackTypeSpriteNames[(int)currentAttack]);
									forwardSpriteOutline.SetSprite(attackTypeSpriteNames[(int)currentAttack] + "Outline");

									forwardAttack.Activate(false, true);
								}
							}
						}
					// Check left
					}else if(state.ThumbSticks.Right.X < 0){
						if(!leftAttack.isAttack()){
							if(HitNormal()){
								ChangeAttackColour();
								leftSprite.SetSprite(attackTypeSpriteNames[(int)currentAttack]);
								leftSpriteOutline.SetSprite(attackTypeSpriteNames[(int)currentAttack] + "Outline");

								leftAttack.Activate(false, true);
							}
						}
					// Check right
					}else{
						if(!rightAttack.isAttack()){
							if(HitNormal()){
								ChangeAttackColour();
								rightSprite.SetSprite(attackTypeSpriteNames[(int)currentAttack]);
								rightSpriteOutline.SetSprite(attackTypeSpriteNames[(int)currentAttack] + "Outline");

								rightAttack.Activate(false, true);
							}
						}
					}
				}
			}
		}
	}
}
