using UnityEngine;

public class Rotation : MonoBehaviour {
   
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 2 degrees about Y every frame, so speed follows frame rate.
		transform.Rotate (new Vector3 (0, 2f, 0));
	}
}
