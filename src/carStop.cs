/*
 * Moves an enemy along a path and reacts when the player's vehicle comes near or hits it. Start
 * caches the level objects and the "Player" target, and Update measures the distance to that
 * target each frame to choose the walk or run animation, the path speed and the scream. A hit from
 * the player stops the mover, updates the level counters and starts enemydead, which swaps in a
 * ragdoll and blood effect. Both sounds share one AudioSource and the soundPlayed flag, which
 * waitSeconds clears after five seconds.
 */
using UnityEngine;
using System.Collections;

public class carStop : MonoBehaviour
{
    public ExampleClass5 example5;
    SWS.minimalMove minimove;

    public Canvas failWind;
    PlayerController player;
    LevelManager lvl;


    /// <summary>
    /// Because this field is static, every carStop writes to the same value, so it holds the
    /// distance from whichever instance updated last.
    /// </summary>
    public static float dist;
    Transform target;
    bool catchable = true;

    public AudioClip sound_fail;
    public AudioClip soundScreeming;
    bool soundPlayed;

    public static bool failed = false;

    [HideInInspector]
    public Animation anim;
    public Transform blood;
    public GameObject Ragdoll;

    public GameObject Objectwithanim;

    public GameObject EnemyPlayer;

    // Use this for initialization
    void Start()
    {
        catchable = true;
        // failWind must be assigned in the Inspector, or this line throws.
        failWind = failWind.GetComponent<Canvas>();
        soundPlayed = false;

        anim = GetComponent<Animation>();

        player = FindObjectOfType(typeof(PlayerController)) as PlayerController;
        lvl = FindObjectOfType(typeof(LevelManager)) as LevelManager;

        // An object tagged "Player" must exist when Start runs, or this line throws.
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Play_FailSound()
    {
        // Stopping first cuts off a looping scream before the hit clip starts.
        GetComponent<AudioSource>().Stop();
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = sound_fail;
            GetComponent<AudioSource>().volume = 1f;
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Play();
            StartCoroutine("waitSeconds");
        }
    }

    void Play_Screeming()
    {
        GetComponent<AudioSource>().Stop();
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = soundScreeming;
            GetComponent<AudioSource>().volume = 1f;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
            StartCoroutine("waitSeconds");
        }
    }

    IEnumerator waitSeconds()
    {
        // When this clears while the enemy is still within 10 to 20 units, Update calls
        // Play_Screeming again, so the looping scream restarts from its beginning about every five
        // seconds.
        soundPlayed = true;
        yield return new WaitForSeconds(5);
        soundPlayed = false;
    }

    IEnumerator enemydead()
    {
        Objectwithanim.SetActive(false);
        Instantiate(Ragdoll, EnemyPlayer.transform.position, EnemyPlayer.transform.rotation);
        Instantiate(lvl.blodParticles, blood.transform.position, blood.transform.rotation);
        lvl.CFPP.SetActive(false);
        yield return new WaitForSeconds(1);
        // The enemy stays active for one second after its ragdoll appears.
        EnemyPlayer.SetActive(false);
    }

    void Update()
    {
        dist = Vector3.Distance(target.position, transform.position);

        if (dist > 40)
        {
            anim.Play("Walk");
            example5.moveRef.ChangeSpeed(4f);

        }

        // At distances from 20 to 40, and at 10 or less, no branch runs, so the last animation and
        // speed stay. For example, at 30 after walking, the enemy keeps walking at speed 4.
        if (dist <= 20 && dist > 10)
        {
            anim.Play("Run");
            example5.moveRef.ChangeSpeed(8f);
            // soundPlayed keeps the scream, or the hit sound, from restarting every frame.
            if (!soundPlayed) Play_Screeming();
        }
    }

    [System.Serializable]
    public class ExampleClass1
    {
        public GameObject walkerPrefab;
        public GameObject pathPrefab;
        public bool done;
    }

    [System.Serializable]
    public class ExampleClass2
    {
        public SWS.splineMove moveRef;
        public string pathName1;
        public string pathName2;
    }

    [System.Serializable]
    public class ExampleClass3
    {
        public SWS.splineMove moveRef;
    }

    [System.Serializable]
    public class ExampleClass4
    {
        public SWS.splineMove moveRef;
    }

    [System.Serializable]
    public class ExampleClass5
    {
        public SWS.minimalMove moveRef;
    }

    [System.Serializable]
    public class ExampleClass6
    {
        public SWS.splineMove moveRef;
        public GameObject target;
        public bool done;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Checking the root's tag lets a hit on any child collider of the player vehicle count.
        // catchable lets an enemy be caught once, though it stays in the scene for a second more.
        if (collision.transform.root.CompareTag("Player") && catchable)
        {
            catchable = false;
            // Setting the speed to zero stops the path mover, so the enemy does not keep moving
            // during the one-second wait in enemydead.
            example5.moveRef.ChangeSpeed(0f);
            StartCoroutine(enemydead());
            // Each hit changes fuel by 25, targets by 1 and score by 100.
            lvl.UpdateFuel(25f);
            lvl.UpdateTarget(1);
            lvl.UpdateScore(100);
            Play_FailSound();
            PlayerController.stopPlayer = true;

        }
    }
}
