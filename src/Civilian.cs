using UnityEngine;


public class Civilian : MonoBehaviour {

	public carStop.ExampleClass5 example5;
	private PlayerController player;
	private GameObject Dog;
	/// <summary>
	/// Static, so every Civilian overwrites this one value each frame.
	/// </summary>
	public static float dist;
	[HideInInspector]
	public Animation anim;
	public Transform[] other;
	public bool leftprisons;
	public bool falseColl;

	// Use this for initialization
	void  Start ()
	{
		anim = GetComponent<Animation>(); //makes the animation component available to this script
		player =  (PlayerController) FindObjectOfType ( typeof(PlayerController) );

	}
	
	// Update is called once per frame
	void Update () {

		dist = Vector3.Distance (other[0].position, transform.position);

		if (dist < 3 && Input.GetKey(KeyCode.Space))
		{
		}
		if (dist > 15)
		{
			anim.Play("Walk");
		}

		// From 2 to 8, or at exactly 15, no clip is started and the last one keeps playing.
		if (dist < 15 && dist >8)
		{
			anim.Play("Run");
		}

		// falseColl latches after the first catch, so stopping the pursuer and HandsUp happen only
		// once.
		if (dist < 2 && !falseColl)
		{
			example5.moveRef.ChangeSpeed(0);

			anim.Play("HandsUp"); //play the "HandsUp" animation as defined by the user in the inspector
			if(!leftprisons)
			{
				leftprisons = true;
			}
			falseColl = true;

		}

}
}
