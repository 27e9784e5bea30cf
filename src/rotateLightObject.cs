using UnityEngine;

public class rotateLightObject : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins at 90° per second about local Z, independent of frame rate.
        transform.localEulerAngles += new Vector3(0, 0, 90 * Time.deltaTime);
	}
}
