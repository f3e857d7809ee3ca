/*
 * Drives a character from keyboard and button input each frame: it moves and turns the transform,
 * picks which animation clip plays, and starts coroutines that time jumps, attacks, death and a
 * scripted camera sequence. Update reads input together with the flags jumping, attack, attack2
 * and attack3, which the coroutines set at their start and clear after a wait, so while one is set
 * most clip changes and new actions are refused. Collisions with objects on layers 9 to 24 show
 * one of the LevelManager's target objects and start civactive, which swaps cameras, releases
 * stopPlayer and later hides targets 0 to 15. Death plays once and sets dead, after which Update
 * ignores all input.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	
	/// <summary>
	/// Units per second along local Z while not in walk mode and no attack flag is set.
	/// </summary>
	public float runSpeed = 5.0f;
	// Таймер, сколько ждать после смерти перед запуском анимации идла
	public float WaitAfterDeath = 1.0f;
	
	/// <summary>
	/// Units per second in walk mode or during an attack; Update forces it to 0 while stopPlayer is
	/// set and civactive sets it to 10.
	/// </summary>
	public float walkSpeed = 1.0f;
	public float jumpSpeed = 7.0f;
	/// <summary>
	/// Seconds, not distance: JumpProcess lifts the body for this long with gravity off, then
	/// refuses new jumps for twice as long.
	/// </summary>
	public float jumpHeight=0.5f;
	/// <summary>
	/// Degrees of yaw per second while A or D is held.
	/// </summary>
	public float turnAnglePerSec = 80.0f;
	
	public AnimationClip idleAnimation;
	public bool useIdleAnimation2=false;
	public AnimationClip idleAnimation2;
	
	public AnimationClip runAnimation;
	
	public bool useWalkAnimation=false;
	public AnimationClip walkAnimation;
	public bool walkIsDefault = false;
	
	public AnimationClip jumpAnimation;
	/// <summary>
	/// Seconds between the jump clip starting and the upward motion beginning.
	/// </summary>
	public float delayBeforeJump=0;
	
	public AnimationClip dieAnimation;
	
	public AnimationClip attackAnimation;
	public int damageFromAttack;
	/// <summary>
	/// Seconds the attack flag stays set, which is how long movement is slowed and a new attack or
	/// jump is refused.
	/// </summary>
	public float timeOfAttack=1.5f;
	public AudioClip SoundOfAttack;
	
	public bool useAtack2 = false;
	public AnimationClip attackAnimation2;
	public int damageFromAttack2;
	public float timeOfAttack2 = 2.65f;
	public AudioClip SoundOfAttack2;
	
	public bool useAtack3 = false;
	public AnimationClip attackAnimation3;
	public int damageFromAttack3;
	public float timeOfAttack3;
	public AudioClip SoundOfAttack3;
	
	/// <summary>
	/// Start sets this to true; only the layer 21 collision branch reads it, starting civactive
	/// only when it is set.
	/// </summary>
	public bool isbusy = true;
	
	public string goForwardKey="w";
	public string goBackwardKey="s";
	public string turnLeftKey="a";
	public string turnRightKey="d";
	public string jumpKey="space";
	public string walk_runChange="f";
	public string attack1Key="e";
	public string attack2Key="r";
	public string attack3Key="t";
	
    private LevelManager lvl;
	/// <summary>
	/// Static copies of the damage settings, filled in Start so other classes can read them without
	/// a reference to this component; with several instances the last Start wins.
	/// </summary>
	public static int damage2;
	public static int damage3;
	/// <summary>
	/// While set, Update skips W, S, A and D and keeps walkSpeed at 0; jump and attacks are still
	/// read. civactive clears it.
	/// </summary>
	public static bool stopPlayer;
	
	[HideInInspector]
	public Animation anim;
	System.Random randIdle;
	
	/// <summary>
	/// Set once an idle clip has been picked at random, so the choice holds for the whole idle
	/// stretch; any movement, turn, jump or attack clears it.
	/// </summary>
	bool chosenIdle=false;
	bool walking=false;
	bool turningR=false;
	bool turningL=false;
	/// <summary>
	/// jumping covers the whole jump including the landing lockout; jumpingNow only the rising
	/// phase.
	/// </summary>
	bool jumping=false;
	bool jumpingNow=false;
	/// <summary>
	/// Static so other code can see an attack in progress; each is set by its coroutine for that
	/// attack's duration.
	/// </summary>
	public static bool attack=false;
	public static bool attack2=false;
	public static bool attack3=false;
	bool going=false;
	bool dead=false;	
	
	private GameObject Ragdolls;
	
	public static int damage1=0;
	
	// Use this for initialization
	void Start () {
		isbusy = true;
		damage1=damageFromAttack;
		damage2=damageFromAttack2;
		damage3=damageFromAttack3;
		randIdle = new System.Random();
		// walkIsDefault is read only here, so later changes to it do not switch the current mode.
		if(walkIsDefault) walking = true;
        // lvl is dereferenced by the collision handler and civactive, which throw
        // NullReferenceException if no LevelManager is in the scene.
        lvl = (LevelManager)FindObjectOfType(typeof(LevelManager));
		anim = GetComponent<Animation>();
		
		Ragdolls = GameObject.FindGameObjectWithTag("Ragdoll");
	}
	
	// Update is called once per frame
	void Update () {
		// Runs even when dead, so walkSpeed stays 0 for as long as stopPlayer is set.
		if(stopPlayer) walkSpeed=0;
		
		if(!dead){
            // Rising phase of JumpProcess with gravity off: the body climbs jumpSpeed units per
            // second, e.g. 7 × 0.5 s = 3.5 units with the defaults.
            if (jumpingNow)
            {
				transform.Translate(0, jumpSpeed*Time.deltaTime, 0);
			}		
			
			if(!stopPlayer){
				// W wins when both W and S are held. During an attack the walk speed is used but
				// the attack clip keeps playing.
				if(CFInput.GetKey(KeyCode.W)){
					chosenIdle=false;
					going=true;
					if(!walking&&!attack&&!attack2&&!attack3){
						if(!jumping) {
							transform.GetComponent<Animation>().clip = runAnimation;
							transform.GetComponent<Animation>().Play();
						}
						transform.Translate(0, 0, runSpeed*Time.deltaTime);
					}else{
						if(!jumping&&!attack&&!attack2&&!attack3){
                            if (useWalkAnimation) transform.GetComponent<Animation>().clip = walkAnimation; else transform.GetComponent<Animation>().clip = runAnimation;
							transform.GetComponent<Animation>().Play();
						}
						transform.Translate(0, 0, walkSpeed*Time.deltaTime);
					}
					
				}else if(CFInput.GetKey(KeyCode.S)){
					chosenIdle=false;
					going=true;
					if(!walking&&!attack&&!attack2&&!attack3){
						if(!jumping) {
							transform.GetComponent<Animation>().clip = runAnimation;
							transform.GetComponent<Animation>().Play();
						}
						transform.Translate(0, 0, -runSpeed*Time.deltaTime);
					}else{
						if(!jumping&&!attack&&!attack2&&!attack3){
                            if (useWalkAnimation) transform.GetComponent<Animation>().clip = walkAnimation; else transform.GetComponent<Animation>().clip = runAnimation;
							transform.GetComponent<Animation>().Play();
						}
						transform.Translate(0, 0, -walkSpeed*Time.deltaTime);
					}
					
				}else{
					// With neither key held, idle plays only when no turn, jump or attack owns the
					// animation.
					going=false;
					if(!turningR&&!turningL&&!jumping&&!attack&&!attack2&&!attack3){
						if(useIdleAnimation2){
							if(!chosenIdle){
								// Next(2) returns 0 or 1, giving each idle clip an even chance.
								if(randIdle.Next(2)==0){
									chosenIdle=true;
									transform.GetComponent<Animation>().clip = idleAnimation;
									transform.GetComponent<Animation>().Play();
								}else{
									chosenIdle=true;
									transform.GetComponent<Animation>().clip = idleAnimation2;
									transform.GetComponent<Animation>().Play();
								}
							}	
						}else{
							transform.GetComponent<Animation>().clip = idleAnimation;
							transform.GetComponent<Animation>().Play();
						}
					}
					
				}
				
				
				// Turning works while standing; with no forward or back key the walk clip plays
				// even when useWalkAnimation is off.
				if(CFInput.GetKey(KeyCode.A)){
					turningL=true;
					chosenIdle=false;
					if(!jumping&&!attack&&!attack2&&!attack3){
						if(useWalkAnimation&&walking){
							transform.GetComponent<Animation>().clip = walkAnimation;
						}else if(going){
							transform.GetComponent<Animation>().clip = runAnimation;
						}else{
							transform.GetComponent<Animation>().clip = walkAnimation;
						}
						transform.GetComponent<Animation>().Play();
					}
					transform.Rotate(0, -turnAnglePerSec*Time.deltaTime, 0);
				}else{
					turningL=false;
				}
				if(CFInput.GetKey(KeyCode.D)){	
					turningR=true;
					chosenIdle=false;
					if(!jumping&&!attack&&!attack2&&!attack3){
						if(useWalkAnimation&&walking){
							transform.GetComponent<Animation>().clip = walkAnimation;
						}else if(going){
							transform.GetComponent<Animation>().clip = runAnimation;
						}else{
							transform.GetComponent<Animation>().clip = walkAnimation;
						}
						transform.GetComponent<Animation>().Play();
					}
					transform.Rotate(0, turnAnglePerSec*Time.deltaTime, 0);
				}else{
					turningR=false;
				}
			}

			
			// GetButton is true every frame the button is held, but StartCoroutine runs
			// JumpProcess up to its first yield at once, so jumping is already set and the next
			// frame refuses a repeat.
			if(CFInput.GetButton("Jump")&&!attack&&!attack2&&!attack3&&!jumping){	
				chosenIdle=false;
				transform.GetComponent<Animation>().clip = jumpAnimation;
				transform.GetComponent<Animation>().Play();
				StartCoroutine(JumpProcess());
			}
			
			// Same guard as the jump: attack is set before StartCoroutine returns, so holding
			// Fire1 repeats the attack only after timeOfAttack.
			if(CFInput.GetButton("Fire1")&&!attack&&!attack2&&!attack3){	
				chosenIdle=false;
				transform.GetComponent<Animation>().clip = attackAnimation;
				transform.GetComponent<Animation>().Play();
				StartCoroutine(AttackProcess());
			}
			
			if(CFInput.GetButton("Fire2")&&!attack&&!attack2&&!attack3&&useAtack2){	
				chosenIdle=false;
				transform.GetComponent<Animation>().clip = attackAnimation2;
				transform.GetComponent<Animation>().Play();
				StartCoroutine(AttackProcess2());
			}
			
			// The third attack reads attack3Key with Input.GetKeyDown, so it fires once per press
			// rather than while held.
			if(Input.GetKeyDown(attack3Key)&&!attack&&!attack2&&!attack3&&useAtack3){	
				chosenIdle=false;
				transform.GetComponent<Animation>().clip = attackAnimation3;
				transform.GetComponent<Animation>().Play();
				StartCoroutine(AttackProcess3());
			}
			
			// The run/walk toggle flips once a press, on the frame the button goes down.
			if(CFInput.GetButtonDown("Run")){	
				if(!walking){
					walking=true;
				}else{
					walking=false;
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Guarded by dead, so repeated calls decrement LevelManager.lives only once; WrapMode.Once
	/// stops the clip at its end instead of looping.
	/// </summary>
	public void Die(){
			if(!dead){
				dead=true;
				GetComponent<Animation>().clip = dieAnimation;
				GetComponent<Animation>().wrapMode = WrapMode.Once;
				GetComponent<Animation>().Play();
				LevelManager.lives--;
				StartCoroutine(DieAndAgain());
			}
		}
		
	
    /// <summary>
    /// DeathField zeroes LevelManager.playerH. Sea and Land switch the walk clip choice and
    /// walkIsDefault, but walkIsDefault is read only in Start, so the current walk mode is
    /// unchanged.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "CheckPoint")
        {
        }
        if (other.gameObject.tag == "DeathField")
        {
            LevelManager.playerH = 0;
        }
        if (other.gameObject.tag == "Sea")
        {
            useWalkAnimation = false;
            walkIsDefault = false;
        }
        if (other.gameObject.tag == "Land")
        {
            useWalkAnimation = true;
            walkIsDefault = true;
        }

	}
	
    /// <summary>
    /// Each layer from 9 to 24 maps to one entry of lvl.target, indices 0 to 15 but not in layer
    /// order, shows it and starts civactive; layer 21 starts it only when isbusy is set. Several
    /// hits start overlapping runs of civactive.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 24)
        {
			lvl.target[8].SetActive(true);
			StartCoroutine(civactive());

        }
        if (collision.gameObject.layer == 9)
        {
			lvl.target[7].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 10)
        {
			lvl.target[2].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 11)
        {
			lvl.target[5].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 12)
        {
			lvl.target[0].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 13)
        {
			lvl.target[6].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 14)
        {
			lvl.target[4].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 15)
        {
			lvl.target[9].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 16)
        {
			lvl.target[10].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 17)
        {
			lvl.target[3].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 18)
        {
			lvl.target[1].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 19)
        {
			lvl.target[11].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 20)
        {
			lvl.target[12].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 21)
        {
			lvl.target[13].SetActive(true);
			if(isbusy) StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 22)
        {
			lvl.target[14].SetActive(true);
			StartCoroutine(civactive());
        }
        if (collision.gameObject.layer == 23)
        {
			lvl.target[15].SetActive(true);
			StartCoroutine(civactive());
        }
    }
	
	/// <summary>
	/// After 1 second switches to Cam2 for 3 seconds while biteHigh plays and blood particles spawn
	/// at target[16], then restores Cam1, shows CFPP, lets the player move at walkSpeed 10 and
	/// hides targets 0 to 15, so lvl.target needs at least 17 entries.
	/// </summary>
	IEnumerator civactive()
    {
		yield return new WaitForSeconds(1f);
		
		anim.Play("biteHigh");
		lvl.Cam2.enabled=true;
		lvl.Cam1.enabled=false;
		Instantiate(lvl.blodParticles, lvl.target[16].transform.position, lvl.target[16].transform.rotation);
		lvl.Cam2.transform.LookAt(lvl.OurPlayer.transform.position);	
		// Runs once, so Cam2 turns by only one frame's worth, 5 × Time.deltaTime degrees, about
		// the world Y axis through the player.
		lvl.Cam2.transform.RotateAround(lvl.OurPlayer.transform.position, new Vector3(0, 5f,0),Time.deltaTime*5f);
		
		yield return new WaitForSeconds(3f);
		
		anim.Stop("biteHigh");
		lvl.Cam2.enabled=false;
		lvl.Cam1.enabled=true;
		lvl.CFPP.SetActive(true);
		
		// walkSpeed is set back here because Update zeroed it while stopPlayer was on.
		stopPlayer = false;
		walkSpeed = 10f;
		
		lvl.target[0].SetActive(false);
		lvl.target[1].SetActive(false);
		lvl.target[2].SetActive(false);
		lvl.target[3].SetActive(false);
		lvl.target[4].SetActive(false);
		lvl.target[5].SetActive(false);
		lvl.target[6].SetActive(false);
		lvl.target[7].SetActive(false);
		lvl.target[8].SetActive(false);
		lvl.target[9].SetActive(false);
		lvl.target[10].SetActive(false);
		lvl.target[11].SetActive(false);
		lvl.target[12].SetActive(false);
		lvl.target[13].SetActive(false);
		lvl.target[14].SetActive(false);
		lvl.target[15].SetActive(false);
    }
	
	/// <summary>
	/// Only the clip changes: dead stays set, so input is still ignored after the idle clip starts.
	/// </summary>
	IEnumerator DieAndAgain(){
		yield return new WaitForSeconds(WaitAfterDeath);      
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = idleAnimation;
		GetComponent<Animation>().Play();
    }
	
	/// <summary>
	/// With defaults (delay 0, jumpHeight 0.5) the body rises for 0.5 s, then falls under gravity,
	/// and jumping clears 1 s later, so a new jump is possible 1.5 s after the press.
	/// </summary>
	IEnumerator JumpProcess(){
		jumping=true;
		yield return new WaitForSeconds(delayBeforeJump);      
		jumpingNow=true;
		// Gravity is off so the Rigidbody does not pull against the Translate in Update during the
		// rise.
		GetComponent<Rigidbody>().useGravity = false;
		yield return new WaitForSeconds(jumpHeight);      
		GetComponent<Rigidbody>().useGravity = true;
		jumpingNow=false;
		yield return new WaitForSeconds(jumpHeight*2);      
		jumping=false;
	}
	
	/// <summary>
	/// Assigns SoundOfAttack to the AudioSource, replacing whatever it was playing, then holds
	/// attack for timeOfAttack seconds.
	/// </summary>
	IEnumerator AttackProcess(){
		attack=true;
		GetComponent<AudioSource>().clip = SoundOfAttack;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(timeOfAttack);
		attack=false;
	}
	
	IEnumerator AttackProcess2(){
		attack2=true;
		GetComponent<AudioSource>().clip = SoundOfAttack2;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(timeOfAttack2);
		attack2=false;
	}
		/// <summary>
		/// timeOfAttack3 has no default, so at 0 the flag clears after about one frame.
		/// </summary>
		IEnumerator AttackProcess3(){
		attack3=true;
		GetComponent<AudioSource>().clip = SoundOfAttack3;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(timeOfAttack3);
		attack3=false;
	}
}
