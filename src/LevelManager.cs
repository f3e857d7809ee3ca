/*
 * Runs one mission: Start reads the level argument string to choose which enemies, girls and
 * civilians are active, where the player spawns and how many targets must be cleared, and Update
 * then drains the fuel clock each frame and decides between win and fail. Other scripts feed it
 * through UpdateTarget, UpdateScore, UpdateFuel and the static playerH. A win adds a fuel bonus,
 * loops the win clip, runs WinSequence and saves the total score. An empty tank or zero health
 * runs FailSequence instead. Both sequences switch from Cam1 to Cam2, show a canvas from Canvases
 * and then set Time.timeScale to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Arms the win check. Update sets it once targets reaches 1. Each win branch needs it true and
    /// clears it, so a win is handled on one frame only.
    /// </summary>
    public bool isBusy = false;
    // Text
    public UnityEngine.UI.Text Screentext;
    public UnityEngine.UI.Text CongLevelscore;
    public UnityEngine.UI.Text LevelscorePause;
    public UnityEngine.UI.Text pauseTotalscoretext;
    public UnityEngine.UI.Text faillevelscoretext;

    public UnityEngine.UI.Text CongTotalscore;
    public UnityEngine.UI.Text Failtotalscore;
    public UnityEngine.UI.Text targettext;

    public static int score;
    public Alignment scoreAlignment;
    public bool EnableScoreText;
    public float rightOffset;
    public float bottomOffset;

    public bool EnableBonuses;
    public static int bonuses;
    public bool EnableBonusesPicture;
    public Texture2D BonusesPicture;
    public Alignment bonusesAlignment;
    public string BonusesName = "Coins";
    public bool EnableTransferToNextLevelByScore;
    public int NecessaryScore;
    public bool ShowNecessaryScore;
    public bool DeleteScoreAfterLevel;
    public bool EnableTransferToNextLevelByBonuses;
    public int NecessaryAmountOfBonuses;
    public bool ShowNecessaryAmountOfBonuses;
    public bool DeleteBonusesAfterLevel;

    /// <summary>
    /// completed is set by MarkLevelCompleted and blocks the empty-tank fail. failed is checked and
    /// set by both fail paths, so FailSequence starts at most once.
    /// </summary>
    private bool completed = false;
    private bool failed = false;

    public bool IncludeZeroLife;
    public bool EachLevelTheSameAmountOfLives;

    public bool EnableLives = true;
    /// <summary>
    /// Static fields keep their value across scene loads, but Start overwrites this one with
    /// StartAmountOfLives on every mission.
    /// </summary>
    public static int lives = 3;

    public bool ShowAmountOfLives;
    public Alignment LivesAlignment;
    public bool EnableLifePicture;
    public Texture2D LifePicture;

    //timer

    private float timeRemaining;
    /// <summary>
    /// Start overwrites this with the starting fuel, so any inspector value is replaced. Update
    /// divides by it to scale the fuel bar.
    /// </summary>
    public float totalTime;
    private float timeConsumed;

    public float slowtimeallowed = 0;

    public bool EnableHealthPictures;
    public Texture2D HealthPicture;
    public Vector2 HealthPictureSize;

    public AudioClip CollectingBonusSound;

    public bool EnableGameObjectInActiveCheckPoint;
    public string GameObjectName;

    // Enemies & Girls & Civilians
    public GameObject[] enemy;
    public GameObject[] enemy2;

    public GameObject[] Girls;

    public string MenuScene;
    public string[] LevelScenes;
    public string GameOverScene;

    public int StartAmountOfLives = 3;

    public int PlayerStartHealth = 100;
    public int PlayerMaxHealth = 100;

    /// <summary>
    /// Copy of prevScore taken by UpdateScore. MarkLevelCompleted saves this value, not prevScore,
    /// as TotalScore.
    /// </summary>
    public int scorePoints;
    /// <summary>
    /// Running total score: Start loads it from the TotalScore pref, UpdateScore adds to it, and
    /// Setscore shows it every frame.
    /// </summary>
    public int prevScore;
    public int levelScore;

    /// <summary>
    /// Static, so other scripts can change health without a reference to this object. Update fails
    /// the mission once it is 0 or less.
    /// </summary>
    public static int playerH;
    public static int playerMH;

    public static Transform last_CP = null;
    public static bool enableGOinCP = false;
    public static string GOinCPName;

    public GameObject OurPlayer;

    public static string main_menu;

    public GameObject[] arowLoc;

    /// <summary>
    /// Targets still to clear. Start sets it per mission and UpdateTarget subtracts from it. The
    /// win branches look for exactly 0.
    /// </summary>
    private int targets;
    public int totaltargets;

    private string LevelName = string.Empty;

    public float PlayerHealth;
    public GameObject blodParticles;

    public AudioClip sound_fail;
    public AudioClip soundwin;

    private bool soundPlayed;

    public Camera Cam1, Cam2;


    // Target 
    public GameObject[] target;

    private Rect scoreR;

    public UnityEngine.UI.Scrollbar fuel;
    private string scoreT;
    private Rect bonusesR;

    private bool onceLoad = false;

    private Rect livesR;

    public static string unisc;


    /// <summary>
    /// Indices used here: 0 is shown at start, 1 is the fail screen, 2 the win screen, 5 the score
    /// popup and 6 the low-fuel warning. Start hides the first seven, so the array needs at least
    /// seven entries.
    /// </summary>
    public Canvas[] Canvases;

    public GameObject[] Civilans;

    public GameObject CFPP;


    /// <summary>
    /// Per-mission scores for the pause, win and fail screens. All three start at 0 in Start and
    /// only UpdateScore adds to them, always by the same points, so they stay equal.
    /// </summary>
    private int pausescore;
    private int congscore;
    private int failscore;


    void Awake()
    {
    }

    /// <summary>
    /// Needs an AudioSource on this object. Stop runs first, so a looping win clip or a bonus sound
    /// is cut off, and the fail clip then plays once at full volume.
    /// </summary>
    void Play_FailSound()
    {
        GetComponent<AudioSource>().Stop();
        if (!GetComponent<AudioSource>().isPlaying)
        {

            GetComponent<AudioSource>().clip = sound_fail;
            GetComponent<AudioSource>().volume = 1;
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Play();
            StartCoroutine("waitSeconds");
        }
    }


    /// <summary>
    /// Same steps as Play_FailSound, but the win clip is set to loop, so it keeps repeating until
    /// something stops or replaces it.
    /// </summary>
    void Play_WinSound()
    {
        GetComponent<AudioSource>().Stop();
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = soundwin;
            GetComponent<AudioSource>().volume = 1;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
            StartCoroutine("waitSeconds");
        }
    }

    IEnumerator waitSeconds()
    {
        soundPlayed = true;
        yield return new WaitForSeconds(5);
        soundPlayed = false;
    }



    /// <summary>
    /// No lower bound is applied, and a negative count adds targets. Update arms the win only on a
    /// frame where targets equals 1, so the count has to reach 1 on some frame before it reaches 0.
    /// </summary>
    public void UpdateTarget(int count)
    {
        targets = targets - count;
    }

    /// <summary>
    /// Start and Update both call this, so the text follows targets within a frame.
    /// </summary>
    public void settargets()
    {
        targettext.text = targets.ToString();

    }

    /// <summary>
    /// The amount is added to timeRemaining, the fuel clock. Nothing caps the sum, so it can go
    /// above 200.
    /// </summary>
    public void UpdateFuel(float amount)
    {

        timeRemaining = timeRemaining + amount;
    }


    void Start()
    {
        CFPP.SetActive(true);
        pausescore = 0;
        congscore = 0;
        failscore = 0;
        fuel.size = timeRemaining;
        Cam1.enabled = true;
        Cam2.enabled = false;

        // Every mission starts with 200 seconds of fuel, which Update shows as a full scrollbar.
        timeRemaining = 200f;
        totalTime = timeRemaining;
        Setscore();
        settargets();
        // Copies whatever MainMenu.Awake last stored in its static field.
        unisc = MainMenu.unisc;
        playerH = PlayerStartHealth;

        playerMH = PlayerMaxHealth;

        lives = StartAmountOfLives;

        // Carries the saved total into this mission. UpdateScore builds on it from here.
        prevScore = PlayerPrefs.GetInt("TotalScore");


        // The loop bounds set minimum sizes: enemy needs 25 entries, enemy2 and Girls 10, Civilans
        // 11. A shorter array throws IndexOutOfRangeException and stops the rest of Start.
        for (int i = 0; i < 25; i++)
        {

            enemy[i].SetActive(false);
        }


        for (int i = 0; i < 10; i++)
        {

            enemy2[i].SetActive(false);
        }


        for (int i = 0; i < 10; i++)
        {

            Girls[i].SetActive(false);
        }

        for (int i = 0; i < 7; i++)
        {
            Canvases[i].enabled = false;
        }


        for (int i = 0; i < 11; i++)
        {

            Civilans[i].SetActive(false);
        }

        // Only the first canvas is visible when play begins.
        Canvases[0].enabled = true;

        // Each block below matches one argument exactly, M1 to M10. For any other string no block
        // runs: every listed object stays hidden, the player keeps its scene position and targets
        // keeps its value.
        if (MadLevelManager.MadLevel.arguments == "M1")
        {


            enemy[15].SetActive(true);
            enemy[16].SetActive(true);
            enemy[17].SetActive(true);
            enemy[18].SetActive(true);
            enemy[19].SetActive(true);
            enemy[20].SetActive(true);
            enemy[21].SetActive(true);

            Girls[0].SetActive(true);

            Girls[6].SetActive(true);


            Civilans[5].SetActive(true);
            Civilans[7].SetActive(true);
            Civilans[9].SetActive(true);

            // The spawn point index is the mission number minus one, so arowLoc needs ten entries
            // for M10.
            OurPlayer.transform.position = arowLoc[0].transform.position;
            targets = 3;
        }

        // M2 activates enemies 0-4, 15, 20 and 21, and adds girls 2 and 3 to M1's girls.
        if (MadLevelManager.MadLevel.arguments == "M2")
        {

            enemy[0].SetActive(true);
            enemy[1].SetActive(true);
            enemy[2].SetActive(true);
            enemy[3].SetActive(true);
            enemy[4].SetActive(true);
            enemy[15].SetActive(true);
            enemy[20].SetActive(true);
            enemy[21].SetActive(true);

            Girls[0].SetActive(true);

            Girls[6].SetActive(true);

            Girls[2].SetActive(true);
            Girls[3].SetActive(true);

            Civilans[5].SetActive(true);
            Civilans[7].SetActive(true);
            Civilans[9].SetActive(true);

            targets = 3;
            OurPlayer.transform.position = arowLoc[1].transform.position;

        }

        // M3 uses enemies 0-4 and 15-21, which covers all the enemies of M1 and M2, together with
        // M2's girls and civilians.
        if (MadLevelManager.MadLevel.arguments == "M3")
        {

            enemy[0].SetActive(true);
            enemy[1].SetActive(true);
            enemy[2].SetActive(true);
            enemy[3].SetActive(true);
            enemy[4].SetActive(true);
            enemy[15].SetActive(true);
            enemy[16].SetActive(true);
            enemy[17].SetActive(true);
            enemy[18].SetActive(true);
            enemy[19].SetActive(true);
            enemy[20].SetActive(true);
            enemy[21].SetActive(true);

            Girls[0].SetActive(true);

            Girls[6].SetActive(true);

            Girls[2].SetActive(true);
            Girls[3].SetActive(true);

            Civilans[5].SetActive(true);
            Civilans[7].SetActive(true);
            Civilans[9].SetActive(true);

            targets = 4;
            OurPlayer.transform.position = arowLoc[2].transform.position;


        }

        // M4 uses the other group: enemies 5-11, girls 1, 4, 5 and 7, and civilians 1-4, 6, 8 and
        // 10. None of these is used by M1 to M3.
        if (MadLevelManager.MadLevel.arguments == "M4")
        {

            enemy[5].SetActive(true);
            enemy[6].SetActive(true);
            enemy[7].SetActive(true);
            enemy[8].SetActive(true);
            enemy[9].SetActive(true);
            enemy[10].SetActive(true);
            enemy[11].SetActive(true);

            // setting our player at position
            OurPlayer.transform.position = arowLoc[3].transform.position;

            //enabling 1,4
            Girls[1].SetActive(true);
            Girls[4].SetActive(true);

            Girls[5].SetActive(true);
            Girls[7].SetActive(true);

            //enabling civillans
            Civilans[1].SetActive(true);
            Civilans[2].SetActive(true);
            Civilans[3].SetActive(true);
            Civilans[4].SetActive(true);
            Civilans[6].SetActive(true);
            Civilans[8].SetActive(true);
            Civilans[10].SetActive(true);
            // Tragets Must be 4 
            targets = 4;
        }


        // M5 is M4's layout plus enemies 12-14 and 22-24 and girls 8 and 9, with five targets.
        if (MadLevelManager.MadLevel.arguments == "M5")
        {

            targets = 5;

            enemy[5].SetActive(true);
            enemy[6].SetActive(true);
            enemy[7].SetActive(true);
            enemy[8].SetActive(true);
            enemy[9].SetActive(true);
            enemy[10].SetActive(true);
            enemy[11].SetActive(true);
            enemy[12].SetActive(true);
            enemy[13].SetActive(true);
            enemy[14].SetActive(true);
            enemy[22].SetActive(true);
            enemy[23].SetActive(true);
            enemy[24].SetActive(true);
            OurPlayer.transform.position = arowLoc[4].transform.position;

            Girls[1].SetActive(true);
            Girls[4].SetActive(true);
            Girls[5].SetActive(true);
            Girls[7].SetActive(true);
            Girls[8].SetActive(true);
            Girls[9].SetActive(true);


            Civilans[1].SetActive(true);
            Civilans[2].SetActive(true);
            Civilans[3].SetActive(true);
            Civilans[4].SetActive(true);
            Civilans[6].SetActive(true);
            Civilans[8].SetActive(true);
            Civilans[10].SetActive(true);

        }


        // Same objects and target count as M5; only the spawn point differs.
        if (MadLevelManager.MadLevel.arguments == "M6")
        {

            targets = 5;

            enemy[5].SetActive(true);
            enemy[6].SetActive(true);
            enemy[7].SetActive(true);
            enemy[8].SetActive(true);
            enemy[9].SetActive(true);
            enemy[10].SetActive(true);
            enemy[11].SetActive(true);
            enemy[12].SetActive(true);
            enemy[13].SetActive(true);
            enemy[14].SetActive(true);
            enemy[22].SetActive(true);
            enemy[23].SetActive(true);
            enemy[24].SetActive(true);
            OurPlayer.transform.position = arowLoc[5].transform.position;

            Girls[1].SetActive(true);
            Girls[4].SetActive(true);
            Girls[5].SetActive(true);
            Girls[7].SetActive(true);
            Girls[8].SetActive(true);
            Girls[9].SetActive(true);


            Civilans[1].SetActive(true);
            Civilans[2].SetActive(true);
            Civilans[3].SetActive(true);
            Civilans[4].SetActive(true);
            Civilans[6].SetActive(true);
            Civilans[8].SetActive(true);
            Civilans[10].SetActive(true);

        }


        // M1's layout plus enemy2 entries 0-4, with six targets.
        if (MadLevelManager.MadLevel.arguments == "M7")
        {

            targets = 6;

            OurPlayer.transform.position = arowLoc[6].transform.position;
            enemy[15].SetActive(true);
            enemy[16].SetActive(true);
            enemy[17].SetActive(true);
            enemy[18].SetActive(true);
            enemy[19].SetActive(true);
            enemy[20].SetActive(true);
            enemy[21].SetActive(true);

            Girls[0].SetActive(true);

            Girls[6].SetActive(true);


            Civilans[5].SetActive(true);
            Civilans[7].SetActive(true);
            Civilans[9].SetActive(true);

            enemy2[0].SetActive(true);
            enemy2[1].SetActive(true);
            enemy2[2].SetActive(true);
            enemy2[3].SetActive(true);
            enemy2[4].SetActive(true);

        }


        // M2's layout plus enemy2 entries 0-4, with seven targets.
        if (MadLevelManager.MadLevel.arguments == "M8")
        {
            targets = 7;
            OurPlayer.transform.position = arowLoc[7].transform.position;

            enemy[0].SetActive(true);
            enemy[1].SetActive(true);
            enemy[2].SetActive(true);
            enemy[3].SetActive(true);
            enemy[4].SetActive(true);
            enemy[15].SetActive(true);
            enemy[20].SetActive(true);
            enemy[21].SetActive(true);

            Girls[0].SetActive(true);

            Girls[6].SetActive(true);

            Girls[2].SetActive(true);
            Girls[3].SetActive(true);

            Civilans[5].SetActive(true);
            Civilans[7].SetActive(true);
            Civilans[9].SetActive(true);
            enemy2[0].SetActive(true);
            enemy2[1].SetActive(true);
            enemy2[2].SetActive(true);
            enemy2[3].SetActive(true);
            enemy2[4].SetActive(true);
        }

        // M4's layout plus enemy2 entries 5-9, with eight targets.
        if (MadLevelManager.MadLevel.arguments == "M9")
        {
            targets = 8;
            OurPlayer.transform.position = arowLoc[8].transform.position;

            enemy[5].SetActive(true);
            enemy[6].SetActive(true);
            enemy[7].SetActive(true);
            enemy[8].SetActive(true);
            enemy[9].SetActive(true);
            enemy[10].SetActive(true);
            enemy[11].SetActive(true);

            //enabling 1,4
            Girls[1].SetActive(true);
            Girls[4].SetActive(true);

            Girls[5].SetActive(true);
            Girls[7].SetActive(true);

            //enabling civillans
            Civilans[1].SetActive(true);
            Civilans[2].SetActive(true);
            Civilans[3].SetActive(true);
            Civilans[4].SetActive(true);
            Civilans[6].SetActive(true);
            Civilans[8].SetActive(true);
            Civilans[10].SetActive(true);
            enemy2[5].SetActive(true);
            enemy2[6].SetActive(true);
            enemy2[7].SetActive(true);
            enemy2[8].SetActive(true);
            enemy2[9].SetActive(true);
        }

        // M5's layout plus enemy2 entries 5-9, with ten targets.
        if (MadLevelManager.MadLevel.arguments == "M10")
        {

            enemy[5].SetActive(true);
            enemy[6].SetActive(true);
            enemy[7].SetActive(true);
            enemy[8].SetActive(true);
            enemy[9].SetActive(true);
            enemy[10].SetActive(true);
            enemy[11].SetActive(true);
            enemy[12].SetActive(true);
            enemy[13].SetActive(true);
            enemy[14].SetActive(true);
            enemy[22].SetActive(true);
            enemy[23].SetActive(true);
            enemy[24].SetActive(true);

            Girls[1].SetActive(true);
            Girls[4].SetActive(true);
            Girls[5].SetActive(true);
            Girls[7].SetActive(true);
            Girls[8].SetActive(true);
            Girls[9].SetActive(true);


            Civilans[1].SetActive(true);
            Civilans[2].SetActive(true);
            Civilans[3].SetActive(true);
            Civilans[4].SetActive(true);
            Civilans[6].SetActive(true);
            Civilans[8].SetActive(true);
            Civilans[10].SetActive(true);

            targets = 10;

            OurPlayer.transform.position = arowLoc[9].transform.position;
            enemy2[5].SetActive(true);
            enemy2[6].SetActive(true);
            enemy2[7].SetActive(true);
            enemy2[8].SetActive(true);
            enemy2[9].SetActive(true);
        }
        // Keeps the starting count, while targets falls as UpdateTarget is called.
        totaltargets = targets;
    }


    /// <summary>
    /// Deactivates any object with one of these seven tags that enters this object's trigger.
    /// Objects with other tags are left alone. SetActive(false) hides the object but does not
    /// destroy it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "PetrolPump")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "RedCar")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "BurningHouse")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Truck")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Child")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Civilan")
        {

            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Farm")
        {

            other.gameObject.SetActive(false);
        }


    }



    /// <summary>
    /// Writes prevScore to the in-game, pause, win and fail total texts. Update calls this every
    /// frame, so these texts never lag prevScore by more than a frame.
    /// </summary>
    public void Setscore()
    {


        Screentext.text = prevScore.ToString();
        pauseTotalscoretext.text = prevScore.ToString();
        CongTotalscore.text = prevScore.ToString();
        Failtotalscore.text = prevScore.ToString();


    }

    /// <summary>
    /// Marks the current level as completed in the level profile and saves scorePoints as the new
    /// TotalScore. It then sets completed, so the empty-tank fail cannot fire afterwards.
    /// </summary>
    void MarkLevelCompleted()
    {
        // mark level as completed
        MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
        //save the total score in Prefs
        PlayerPrefs.SetInt("TotalScore", scorePoints);
        completed = true;
    }

    /// <summary>
    /// Adds points to the three level scores and the running total and refreshes their texts, then
    /// shows the score popup. Example: on the first call with a saved total of 500,
    /// UpdateScore(300) shows 300 as the level score and 800 as the total.
    /// </summary>
    public void UpdateScore(int points)
    {
        pausescore = pausescore + points;
        congscore = congscore + points;
        failscore = failscore + points;
        prevScore = prevScore + points;

        scorePoints = prevScore;
        Screentext.text = prevScore.ToString();
        LevelscorePause.text = (pausescore).ToString();
        faillevelscoretext.text = failscore.ToString();
        CongLevelscore.text = (congscore).ToString();


        StartCoroutine(YouGotScore());

    }

    /// <summary>
    /// Switches to the second camera, shows the fail canvas after 3 seconds, then freezes time 2
    /// seconds later. Once timeScale is 0, these waits stop advancing until timeScale is set back
    /// above 0.
    /// </summary>
    IEnumerator FailSequence()
    {
        Cam1.enabled = false;
        Cam2.enabled = true;
        yield return new WaitForSeconds(3);
        Canvases[1].enabled = true;
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;

    }

    /// <summary>
    /// Shows the win canvas 2 seconds after the camera switch, then freezes time.
    /// </summary>
    IEnumerator WinSequence()
    {
        Cam1.enabled = false;
        Cam2.enabled = true;
        yield return new WaitForSeconds(2);
        Canvases[2].enabled = true;
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;

    }


    /// <summary>
    /// Shows the low-fuel canvas for 3 seconds. Update starts a new copy on every frame while fuel
    /// is between 6 and 10, so many copies overlap, and each one shows the canvas and later hides
    /// it.
    /// </summary>
    IEnumerator TimeRunningOut()
    {
        Canvases[6].enabled = true;
        yield return new WaitForSeconds(3);
        Canvases[6].enabled = false;

    }

    /// <summary>
    /// Each UpdateScore starts one copy. When two calls come within 3 seconds, the earlier copy
    /// hides the canvas on its own timer, which cuts the later popup short.
    /// </summary>
    IEnumerator YouGotScore()
    {
        Canvases[5].enabled = true;
        yield return new WaitForSeconds(3);
        Canvases[5].enabled = false;

    }



    /// <summary>
    /// Each frame runs in this order: refresh the texts, check health, drain fuel, check for a win,
    /// show the low-fuel warning, check for an empty tank, then arm the win. Because arming comes
    /// last, the win check can fire on the next frame at the earliest.
    /// </summary>
    void Update()
    {

        Setscore();
        settargets();

        // Health at or below zero sends Die and starts the fail sequence, once.
        if (LevelManager.playerH <= 0 && !failed)
        {
            failed = true;
            GameObject.FindGameObjectWithTag("Player").SendMessage("Die");
            StartCoroutine(FailSequence());

        }
        // Fuel drains only while it is positive, so it can end slightly below 0 on its last frame.
        // The bar shows the share left, e.g. 50 of 200 gives size 0.25.
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
            fuel.size = timeRemaining / totalTime;
        }



        // The bonus depends on fuel left when the last target goes: above 40 gives 300, above 25
        // up to 40 gives 200, above 10 up to 25 gives 100, and 10 or less gives none. For example,
        // 30 left takes the second branch for 200. UpdateScore runs before MarkLevelCompleted so
        // the bonus is part of the saved total.
        if ((timeRemaining > 40) && (targets == 0) && isBusy)
        {
            UpdateScore(300);
            Play_WinSound();
            StartCoroutine(WinSequence());
            MarkLevelCompleted(); isBusy = false;



        }

        else if ((timeRemaining <= 40) && (timeRemaining > 25) && (targets == 0) && isBusy)
        {

            UpdateScore(200);
            Play_WinSound();
            StartCoroutine(WinSequence());
            MarkLevelCompleted();
            isBusy = false;
        }

        else if ((timeRemaining <= 25) && (timeRemaining > 10) && (targets == 0) && isBusy)
        {

            UpdateScore(100);
            Play_WinSound();
            StartCoroutine(WinSequence());
            MarkLevelCompleted();
            isBusy = false;
        }



        else if ((targets == 0) && isBusy)
        {

            Play_WinSound();
            StartCoroutine(WinSequence());
            MarkLevelCompleted();
            isBusy = false;
        }


        // timeConsumed is the fuel used since Start.
        timeConsumed = totalTime - timeRemaining;

        // Open interval: the warning starts only while fuel is strictly between 6 and 10.
        if ((timeRemaining < 10) && (timeRemaining > 6))
        {
            StartCoroutine(TimeRunningOut());

        }


        // An empty tank starts the fail sequence and the fail clip once, unless the mission is won.
        if (timeRemaining <= 0 && !failed && !completed)
        {
            failed = true;
            StartCoroutine(FailSequence());


            Play_FailSound();
        }

        // Arms the win check once one target is left. It stays armed until a win branch clears it.
        if (targets == 1 && !isBusy)
        {
            isBusy = true;
        }




    }

    /// <summary>
    /// Uses the same AudioSource, so this clip replaces whatever was playing, the win clip
    /// included. Loop and volume are left as they were, so after Play_WinSound the bonus clip also
    /// loops.
    /// </summary>
    public void BonusCollected()
    {
        GetComponent<AudioSource>().clip = CollectingBonusSound;
        GetComponent<AudioSource>().Play();
    }
}
