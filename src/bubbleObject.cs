/*
 * Loops a bubble with iTween: it drifts to z 30 over 15 s after a random 1–10 s delay, then
 * tweenEnd resets it to z -30 at integer x from -45 to 44, with random scale, and repeats.
 */
using UnityEngine;

public class bubbleObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
		  
		float delay = Random.Range(1f,10f);
		
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(transform.position.x,-10f,30f),"time",15,"delay",delay,"easetype",iTween.EaseType.easeInOutSine,"oncomplete","tweenEnd"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void tweenEnd()
	{
		int x = Random.Range(-45,45);
		float delayTime = Random.Range(1f,10f);
		float scale = Random.Range(0.5f,2f);
		transform.localScale = Vector3.one*scale;
		
		transform.position = new Vector3(x,-10,-30);
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(x,-10f,30f),"time",15,"delay",delayTime,"easetype",iTween.EaseType.easeInOutSine,"oncomplete","tweenEnd"));
	}
}
