/*
 * Each late frame places this object 5 units below its parent collider's center and sets world
 * rotation (90,0,0), or (90,180,0) while fishObject.isReverse is set.
 */
using UnityEngine;

public class specialCircleObject : MonoBehaviour {
    public specialCircleObject() {
    }

    void Start() {
    
    }

    void Update() {
    }

    void LateUpdate() {
        Vector3 fishPos = transform.parent.GetComponent<Collider>().bounds.center;
        transform.position = new Vector3(fishPos.x, fishPos.y - 5, fishPos.z);

        if (fishObject.isReverse) {
            transform.eulerAngles = new Vector3(90, 180, 0);
        } else {
            transform.eulerAngles = new Vector3(90, 0, 0);
        }

    }
}
