using UnityEngine;

public class dogsactive : MonoBehaviour
{
    public GameObject[] germanshepherds;

	// Use this for initialization
	void Start ()
    {
        // Hide all four dogs, then show the one at gameplay.count, which must be 0 to 3.
        for (int i = 0;i < 4;i++)
        {
            germanshepherds[i].SetActive(false);
        }

        germanshepherds[gameplay.count].SetActive(true);


    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
