using UnityEngine;
using System.Collections;

public class ragdollfalse : MonoBehaviour {
	public GameObject ragdoll ; 

	// Use this for initialization
	void Start () {
		StartCoroutine (rag ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator rag () 
	{
		// Scaled time, so the ragdoll stays visible while the game is paused.
		yield return new WaitForSeconds (1.0f);
		ragdoll.SetActive (false) ; 
	}
}
