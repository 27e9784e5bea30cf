/*
 * Shows a bar for one locked fish and, each late frame, fills it from the fish's height on the UI.
 * The bar hides itself once the fish leaves fishManager's table. setLockFish turns the bar on only
 * for a non-null fish, and LateUpdate reads that fish.
 */
using UnityEngine;

public class lockBarObject : MonoBehaviour {
    private fishObject mFo;

    public void setLockFish(fishObject fo) {
        this.mFo = fo;
        if (fo != null) {
            this.gameObject.SetActive(true);
        } else {
            this.gameObject.SetActive(false);
        }
    }

    void Start() {
    
    }

    void Update() {
    }

    void LateUpdate() {
        if (MonoSingleton<fishManager>.Instance.fishTable.ContainsKey(mFo.Id)) {
            var fishPos = mFo.GetComponent<Collider>().bounds.center;
            Vector3 screenPos = MonoSingleton<bulletManager>.Instance.mainCamera.WorldToScreenPoint(fishPos);
            var uiPos = MonoSingleton<bulletManager>.Instance.uiCamera.ScreenToWorldPoint(screenPos);
            Vector3 localPos = transform.InverseTransformPoint(uiPos);
            // Rounds |y| down to a multiple of 71 and drops one more step. For example, y = -250
            // gives 250 - 37 - 71 = 142, so the fill is 0.142; heights under 142 floor to 0.
            float showY = Mathf.Abs(localPos.y) % 71;
            showY = Mathf.Abs(localPos.y) - showY - 71;
            if (showY < 0) {
                showY = 0;
            }
            this.GetComponent<UISprite>().fillAmount = showY / 1000f;
        } else {
            mFo = null;
            this.gameObject.SetActive(false);
        }
    }
}
