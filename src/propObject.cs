/*
 * Each late frame sets this object's world rotation to (90,0,0), or to (90,180,0) while
 * fishObject.isReverse is set, which overrides any rotation from the parent fish.
 */
using UnityEngine;

public class propObject : MonoBehaviour {
    private int relativePosIndex = 0;
    private Transform helpNode;

    void Start() {
        relativePosIndex = (int)transform.parent.GetComponent<fishObject>().Type - FishUtil.littleFishNum;
        helpNode = transform.parent.Find("helpNode");
    }

    void Update() {
    }

    void LateUpdate() {
        if (fishObject.isReverse) {
            transform.eulerAngles = new Vector3(90, 180, 0);
        } else {
            transform.eulerAngles = new Vector3(90, 0, 0);
        }
    }
}
