/*
 * Drives the main menu screen. On start it forces landscape, resets the time scale, shows the
 * saved total score and hides the exit and rate popups. Button handlers first play a short click
 * and then toggle Canvas.enabled to open or close popups. While a popup is up, the four main
 * buttons are disabled. Settings handlers save the steering mode to PlayerPrefs, and the volume
 * button switches the global AudioListener volume between 0 and 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour
{
   	
	public Canvas exitwind, ratewind ;
	public Button playbtn, morebtn, ratebtn, exitbtn  ;
	public Text score ;
	private int totalscore ;
	public Button volumeBtn ;
	public AudioClip sound_touch ;
	private AudioSource audio ;
	/// <summary>
	/// The clip assigned in the inspector, captured in Start so waitSeconds can switch back to it
	/// after a click sound.
	/// </summary>
	private AudioClip defaultClip ;

	void Start () 
	{
		Screen.orientation=(ScreenOrientation.LandscapeLeft);
		Time.timeScale = 1 ; 
		audio = GetComponent<AudioSource> ();
		audio.volume = 1 ;
		defaultClip = audio.clip;
		// GetInt returns 0 when the key has never been saved, so a first run shows 0.
		totalscore = PlayerPrefs.GetInt("TotalScore") ; 
		score.text = totalscore.ToString(); 
		exitwind = exitwind.GetComponent<Canvas> ();
		ratewind = ratewind.GetComponent <Canvas> ();
		volumeBtn = volumeBtn.GetComponent<Button> () ;

		playbtn = playbtn.GetComponent <Button> ();
		morebtn = morebtn.GetComponent <Button> ();
		ratebtn = ratebtn.GetComponent <Button> ();
		exitbtn = exitbtn.GetComponent <Button> ();
		exitwind.enabled = false ;
		ratewind.enabled = false ;
		// Clears the per-level score on each menu visit; TotalScore is left untouched.
		PlayerPrefs.SetInt("Score",0);
	}
	/// <summary>
	/// Swaps the source to the non-looping click clip, then waitSeconds restores defaultClip with
	/// looping after 0.1 s, so a longer click clip is cut off.
	/// </summary>
	void Play_ButtonClickSound() {
		audio.Stop ();
		if (!audio.isPlaying ) {
			audio.clip = sound_touch;
			audio.volume = 1 ;
			audio.loop = false;
			audio.Play();
			StartCoroutine ("waitSeconds");
		}
		
	}
	IEnumerator waitSeconds () 
	{ 
		yield return new WaitForSeconds (0.1f) ;
		audio.clip = defaultClip;
		audio.loop = true;
		audio.Play();
	}

	public void play(){
		allAds.adMobIntWithUnity();
		Play_ButtonClickSound ();
		Application.LoadLevel ("InAppPurchase");

	}
	public void ratewind1(){
		Play_ButtonClickSound ();
		ratewind.enabled = true;
		exitwind.enabled = false;
		// Only the Button components are disabled, so the buttons stay visible but ignore clicks
		// until re-enabled.
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}

	public void rateUrl () 
	{ 
		Play_ButtonClickSound ();
		Application.OpenURL ("market://details?id="+allAds.PACKAGE_NAME) ; 

	}


	public void moregames() 
	{ 
		Play_ButtonClickSound ();
		Application.OpenURL (allAds.MORE_APPS_URL); 

	}
	public void exit(){
		Play_ButtonClickSound ();
		exitwind.enabled = true;
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}


	public void yespressed () {
		
		// Application.Quit has no effect in the editor, so there only the frozen time scale
		// remains.
		Time.timeScale = 0 ;
		Application.Quit();
		
	}

	public void fbLink () 
	{ 
		Play_ButtonClickSound ();
		Application.OpenURL ("https://www.facebook.com/examplegamestudio") ; 

	}
	public void Nopressed () {
		Play_ButtonClickSound ();
		exitwind.enabled = false;
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
	}
	/// <summary>
	/// Only disables the main buttons; optTilt or optSteer re-enables them after saving the choice.
	/// </summary>
	public void settingWindow () {
		Play_ButtonClickSound ();
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;

	}
	public void back () {
		Play_ButtonClickSound ();
		Application.LoadLevel("mainMenu");
	}
	
	public void optTilt () {
		Play_ButtonClickSound ();
		// These two handlers store either "Tilt" or "Steer" under this key.
		PlayerPrefs.SetString("optSteering","Tilt");
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;

	}
	public void optSteer () {
		Play_ButtonClickSound ();
		PlayerPrefs.SetString("optSteering","Steer");
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
		
	}
	public void triggerAudio () {
		Play_ButtonClickSound ();

		// Any volume above zero counts as on. The "off" and "on" sprites must sit under a
		// Resources folder, since Load returns null when they are missing.
		if (AudioListener.volume > 0){
			
			AudioListener.volume = 0 ; 
			volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off") ;
		
		}
		
		else {
			AudioListener.volume = 1 ;
			volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on") ;

		}
	}
	/// <summary>
	/// Declining the rate popup opens the exit confirmation instead of returning to the menu, and
	/// the main buttons stay disabled.
	/// </summary>
	public void later () {
		Play_ButtonClickSound ();
		ratewind.enabled = false;
		exitwind.enabled = true;
	}
	// Update is called once per frame
	void Update () 
	{ 
		// While Escape is held, the rate popup is shown every frame; exit() also runs on the frame
		// of release.
		if ( Input.GetKey(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Escape) )  {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				exit() ;
			}

			score.text = totalscore.ToString();
			ratewind.enabled = true;
			playbtn.enabled = false;
			exitbtn.enabled = false;
			ratebtn.enabled = false;
			morebtn.enabled = false;
		}
	}
	}
