/*
 * Animates a UISprite fill: OnEnable resets it to empty and uninverted, lineFillUpdate sets the
 * amount, lineFillEnd shows the given object and inverts the fill, and OnDisable stops iTween.
 */
using UnityEngine;

public class lineObject : MonoBehaviour {
    private UISprite sprite;

    void Start() {
        
    }

    void Update() {
    }

    void Awake() {
        sprite = transform.GetComponent<UISprite>();
    }

    void OnEnable() {
        sprite.invert = false;
        sprite.fillAmount = 0;
    }

    void OnDisable() {
        iTween.Stop(this.gameObject);
    }

    public void lineFillUpdate(float value) {
        sprite.fillAmount = value;
    }

    public void lineFillEnd(GameObject fire) {
        fire.SetActive(true);
        sprite.invert = true;
    }
}
