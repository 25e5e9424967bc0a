/*
 * Persistent audio player that survives scene loads. It plays music chosen by
 * ScoreManager.lastLevel and effects requested by name. Start keeps a single instance tagged
 * SoundMGR, fills the random cheer and boo pools and starts the menu music. Update applies the
 * Music mute preference every frame and changes track only when lastLevel changes. Play does
 * nothing unless the Sounds preference is 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SoundManager : MonoBehaviour {	
	public AudioClip menuMusic;
	public AudioClip lotMusic;
	public AudioClip winterMusic;
	public AudioClip waterMusic;
	public AudioClip stormMusic;
	
	public AudioClip shootSound;
	public AudioClip dangleSound;
	public AudioClip goalSound;
	public AudioClip postSound;
	public AudioClip groundSound;
	public AudioClip canSound;
	public AudioClip snowSound;
	public AudioClip beepSound;
	public AudioClip boo1Sound;
	public AudioClip boo2Sound;
	public AudioClip missBuzzerSound;
	public AudioClip yay1Sound;
	public AudioClip yay2Sound;
	public AudioClip yay3Sound;
	public AudioClip yay4Sound;
	
	public AudioClip buoySound;
	public AudioClip platformSound;
	public AudioClip splashSound;
	public AudioClip buzzSound;
	
	/// <summary>
	/// Random pools for Play: yays holds four cheer clips, boos two boos plus the miss buzzer.
	/// </summary>
	public Array yays;
	public Array boos;

	/// <summary>
	/// Holds the int value of the lastLevel that music was last chosen for; starting at 0, Update
	/// switches only once lastLevel's value differs from 0.
	/// </summary>
	private int previousLoaded;
	private AudioSource musicPlayer;
	
	// Use this for initialization
	void  Start (){
		// A second SoundMGR destroys itself here. Unity's Destroy acts at the end of the frame, so
		// the rest of Start still runs on that copy.
		DontDestroyOnLoad(gameObject);
		if (GameObject.FindGameObjectsWithTag("SoundMGR").Length > 1) {
		Destroy (gameObject);
		}
		
		yays = new Array();
		yays.Push(yay1Sound, yay2Sound, yay3Sound, yay4Sound);
		boos = new Array();
		boos.Push(boo1Sound, boo2Sound, missBuzzerSound);
				
		musicPlayer = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
		previousLoaded = 0;
		musicPlayer.clip = menuMusic;
		musicPlayer.Play ();
	}
	
	// Update is called once per frame
	void  Update (){
		// A Music preference of 1 mutes the track but keeps it playing, so unmuting resumes where
		// it is.
		musicPlayer.mute = PlayerPrefs.GetInt("Music") == 1;
		
		if (previousLoaded != (int) ScoreManager.lastLevel) {
			previousLoaded = (int) ScoreManager.lastLevel;
			switch (ScoreManager.lastLevel) {
				case Level.Level1:
					musicPlayer.clip = lotMusic;
					musicPlayer.Play ();
					break;
				case Level.Level2:
					musicPlayer.clip = waterMusic;
					musicPlayer.Play ();
					break;
				case Level.Level3:
				case Level.Level5: 
					musicPlayer.clip = winterMusic;
					musicPlayer.Play ();
					break;
				case Level.Level4:
					 musicPlayer.clip = stormMusic;
					 musicPlayer.Play ();
					 break;
				default:
					// The check keeps the menu track from restarting when it is already the loaded
					// clip.
					if (musicPlayer.clip != menuMusic) {
						musicPlayer.clip = menuMusic;
						musicPlayer.Play ();
					}
					break;
			}

		}
	}
	
	public void Play(string sound){
		if (PlayerPrefs.GetInt("Sounds") == 0) {
			switch (sound) {
				case "shoot":
					// Every effect plays through PlayClipAtPoint at the same fixed point, (-100,
					// 0, -70), on a temporary source.
					AudioSource.PlayClipAtPoint(shootSound,new Vector3(-100,0,-70));
					break;
				case "dangle":
					AudioSource.PlayClipAtPoint(dangleSound,new Vector3(-100,0,-70));
					break;
				case "goal":
					AudioSource.PlayClipAtPoint(goalSound,new Vector3(-100,0,-70));
					break;
				case "can":
					AudioSource.PlayClipAtPoint(canSound,new Vector3(-100,0,-70));
					break;
				case "post":
					AudioSource.PlayClipAtPoint(postSound,new Vector3(-100,0,-70));
					break;
				case "ground":
					AudioSource.PlayClipAtPoint(groundSound,new Vector3(-100,0,-70));
					break;
				case "snow":
					AudioSource.PlayClipAtPoint(snowSound,new Vector3(-100,0,-70));
					break;
				case "beep":
					AudioSource.PlayClipAtPoint(beepSound,new Vector3(-100,0,-70));
					break;
				case "boo":
					// Random.Range with ints excludes the upper bound, so the index runs from 0 to
					// length - 1; an unknown sound name plays nothing.
					AudioClip b = (AudioClip) boos[Random.Range(0,boos.length)];
					AudioSource.PlayClipAtPoint(b, new Vector3(-100,0,-70));
					break;
				case "yay":
					AudioClip y = (AudioClip) yays[Random.Range(0,yays.length)];
					AudioSource.PlayClipAtPoint(y,new Vector3(-100,0,-70));
					break;
				case "buoy":
					AudioSource.PlayClipAtPoint(buoySound,new Vector3(-100,0,-70));
					break;
				case "platform":
					AudioSource.PlayClipAtPoint(platformSound,new Vector3(-100,0,-70));
					break;
				case "splash":
					AudioSource.PlayClipAtPoint(splashSound,new Vector3(-100,0,-70));
					break;
				case "buzz":
					AudioSource.PlayClipAtPoint(buzzSound,new Vector3(-100,0,-70));
					break;
			}
		}
	}
}
