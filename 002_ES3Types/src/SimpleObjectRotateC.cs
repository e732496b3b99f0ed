using UnityEngine;

public class SimpleObjectRotateC : MonoBehaviour {
	
	public float rotationSpeed = 100f;
	public Vector3 direction = new Vector3(0,0,1);
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// Euler degrees per second, about 100°/s around z by default. A longer direction vector
		// spins faster.
		transform.Rotate(direction * rotationSpeed * Time.deltaTime);
	}
}
