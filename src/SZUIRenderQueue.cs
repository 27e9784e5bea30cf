/*
 * Sets the render queue on this object's shared material. This also runs in the editor, and with
 * runOnlyOnce it stops after the first frame of play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
	public bool runOnlyOnce;

	public int renderQueue = 3100;

	private void Start()
	{
		// Calling Update from Start applies the queue before the first frame update.
		Update();
	}

	private void Update()
	{
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
		{
			// sharedMaterial is changed, so every renderer that uses the same material gets this
			// queue.
			GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
		}
		if (runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}
}
