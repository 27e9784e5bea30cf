/*
 * Each late frame puts this object 15 units above its parent collider's center and sets world
 * rotation (90,0,0), or (90,180,0) while fishObject.isReverse is set.
 */
using UnityEngine;

public class targetFrameObject : MonoBehaviour {

    void Start() {
    
    }

    void Update() {
    }

    void LateUpdate() {
        Vector3 fishPos = transform.parent.GetComponent<Collider>().bounds.center;
        transform.position = new Vector3(fishPos.x, fishPos.y+ 15, fishPos.z);

        if (fishObject.isReverse) {
            transform.eulerAngles = new Vector3(90, 180, 0);
        } else {
            transform.eulerAngles = new Vector3(90, 0, 0);
        }

    }
}
