/*
 * Plays game sounds through one shared instance. Awake stores it in a static field, and other
 * scripts call its methods to play either a random clip from a category or a chosen announcement,
 * each on that category's AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, which runs before any Start, so GameManager.Start can already use it.
	/// </summary>
	public static AudioManager audioManager;

	public AudioSource punchAudio;
	public AudioClip[] punchSounds;

	public AudioSource kickAudio;
	public AudioClip[] kickSounds;

	public AudioSource animalAudio;
	public AudioClip[] animalSounds;

	public AudioSource announcerAudio;
	public AudioClip[] announcementSounds;

	public AudioSource hitAudio;
	public AudioClip[] hitSounds;

	public enum Announcements{
		ThreeTwoOne,
		Fight,
		Anihilated,
		Defeated,
		Knockout,
		KO,
		TitleKickPunch,
		Player1Win,
		Player2Win,
		Player3Win,
		Player4Win,
		PlayerOneJoin,
		PlayerTwoJoin,
		PlayerThreeJoin,
		PlayerFourJoin,
		TheClap};

	// Use this for initialization
	void Awake () {
		audioManager = this;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void PlayPunch(){
		// Integer Random.Range excludes its maximum, so rnd runs from 0 to Length-1; with 3 clips
		// it is 0, 1 or 2.
		int rnd = Random.Range (0, punchSounds.Length);
		punchAudio.clip = punchSounds[rnd];
		punchAudio.PlayOneShot (punchSounds [rnd]);
	}

	public void PlayKick(){
		int rnd = Random.Range (0, kickSounds.Length);
		kickAudio.clip = kickSounds[rnd];
		kickAudio.PlayOneShot (kickSounds [rnd]);
	}

	public void PlayAnimal(){
		int rnd = Random.Range (0, animalSounds.Length);
		animalAudio.clip = animalSounds[rnd];
		animalAudio.PlayOneShot (animalSounds [rnd]);
	}

	public void PlayHit(){
		int rnd = Random.Range (0, hitSounds.Length);
		hitAudio.clip = hitSounds[rnd];
		hitAudio.PlayOneShot (hitSounds [rnd]);
	}


	public void PlayAnnoucements(Announcements announcerID){
		// The enum's numeric value is the array index, so announcementSounds must hold 16 clips in
		// enum order, e.g. Fight at 1 and TheClap at 15.
		int announcementID = (int)announcerID;
		announcerAudio.clip = announcementSounds[announcementID];
		announcerAudio.PlayOneShot (announcementSounds[announcementID]);
	}
}
