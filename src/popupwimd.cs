/*
 * Runs the in-level pause popup and the end-of-level flow. Escape or paused() shows the Pause
 * canvas and sets timeScale to 0; resume and the scene-loading handlers set it back to 1. canvasok
 * records the level as completed in the MadLevel profile and, after two seconds, continues, loads
 * the next level in the group, or falls back to a level select screen. Button clicks use the same
 * scheme as the menu: a click sound, then the looping clip restored.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using MadLevelManager;

public class popupwimd : MonoBehaviour {
		
	/// <summary>
	/// Set only by MarkLevelCompleted; WaitForAnimation reads it to choose between advancing and
	/// returning to level selection.
	/// </summary>
	private bool completed;
	public AudioClip sound_touch ; 
	public Canvas Pause ;
	private AudioClip defaultClip;
	private AudioSource audio ;
	// Use this for initialization
	void Start () {
		Pause.enabled = false;
		audio = GetComponent<AudioSource> ();
		defaultClip = audio.clip;
		allAds.chartboostAdsInter ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Pause.enabled =true;
			// Freezing time pauses the level; resume, next, restart and menu set it back to 1.
			Time.timeScale = 0 ;
		}		
	}

	public void next () 
	{ 		allAds.unityAdsWLeadbolt ();
		Time.timeScale = 1 ;
		Application.LoadLevel("levelscreen") ; 
		Play_ButtonClickSound  () ; 
	}
	public void paused () {
		Time.timeScale = 0 ;
		Pause.enabled =true;
		Play_ButtonClickSound  () ; 

	}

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
	public void rateUrl () 
	{ 
		Play_ButtonClickSound ();
		Application.OpenURL ("market://details?id="+allAds.PACKAGE_NAME) ; 
		
	}
	IEnumerator waitSeconds () 
	{ 
		// WaitForSeconds counts scaled time, so while timeScale is 0 this coroutine does not
		// finish.
		yield return new WaitForSeconds (0.1f) ;
		audio.clip = defaultClip;
		audio.loop = true;
		audio.Play();
	}

	/// <summary>
	/// Unlike the other handlers, resume plays no click sound.
	/// </summary>
	public void resume()
	{
		Pause.enabled = false ;
		Time.timeScale = 1 ;
	}

	public void canvasok()
	{
		// The result sequence froze time, and WaitForAnimation waits in scaled time.
		Time.timeScale = 1 ;
		MarkLevelCompleted ();
		StartCoroutine (WaitForAnimation ());
	}



	public void restart()
	{
		allAds.adMobIntWithUnity();
		Application.LoadLevel(Application.loadedLevel);//Load Current Level
		Time.timeScale = 1;
		Play_ButtonClickSound () ; 
	}

	public void menu()
	{
		Time.timeScale = 1 ;
		Application.LoadLevel("Menu");
		Play_ButtonClickSound () ; 

	}

	IEnumerator WaitForAnimation()
	{
		yield return new WaitForSeconds(2.0f);
		if (completed) 
		{
			// An extension's continue takes priority, then the next Level-type entry in the
			// current group; if neither exists, the level select screen loads.
			if (MadLevel.hasExtension && MadLevel.CanContinue()) 
			{
				MadLevel.Continue();
			} else if (MadLevel.HasNextInGroup(MadLevel.Type.Level)) 
			{
				MadLevel.LoadNextInGroup(MadLevel.Type.Level);
			} else 
			{
				LoadLevelSelectScreen();
			}
		} else 
		{
			LoadLevelSelectScreen();
		}
	}

	void MarkLevelCompleted() {
		MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
		completed = true;
	}

	public void LoadLevelSelectScreen() {
		// Looks for a level named "MainLevel" first. Otherwise it loads the lowest-order level of
		// type Other in the current group; for example, with Other levels at order 3 and 1, the
		// one at order 1 is loaded.
		if (MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null) {
			// has main level, go back to it
			MadLevel.LoadLevelByName("MainLevel");			
		} else {
			// try to find level that's not in group, let's go back to it
			string groupName = MadLevel.currentGroupName;
			MadLevelConfiguration.Group group = MadLevel.activeConfiguration.FindGroupByName(groupName);
			var otherLevels = from level in MadLevel.activeConfiguration.levels
				where level.groupId == @group.id && level.type == MadLevel.Type.Other
				orderby level.order
					select level;
			
			MadLevelConfiguration.Level firstOther = otherLevels.FirstOrDefault();
			if (firstOther != null) {
				MadLevel.LoadLevelByName(firstOther.name);
			} else {
				Debug.LogError("Cannot found level to get back to :-(");
			}
		}
	}

}
