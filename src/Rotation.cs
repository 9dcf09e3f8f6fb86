using UnityEngine;

public class Rotation : MonoBehaviour {
   
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 2 degrees about Y every frame, so speed follows frame rate; the x term is always
		// 0.
		transform.Rotate (new Vector3 (Time.deltaTime*0, 2f, 0));
	}
}
