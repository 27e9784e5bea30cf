/*
 * Scrolls a texture by moving its UV offset once per frame, using either a UITexture or a Renderer
 * found on the same object in Awake.
 */
using UnityEngine;

public class BackgroundMove : BackMoveBase
{
	protected override void Move()
	{
		base.Move();
		float x = 0f;
		float y = 0f;
		// Mathf.Repeat wraps the offset into [0, 1). For example, speed 0.1 at time 12.5 gives
		// 1.25, which wraps to 0.25. Speeds of zero or below leave that axis at 0.
		if (m_fScrollSpeedX > 0f)
		{
			x = Mathf.Repeat(Time.time * m_fScrollSpeedX, 1f);
		}
		if (m_fScrollSpeedY > 0f)
		{
			y = Mathf.Repeat(Time.time * m_fScrollSpeedY, 1f);
		}
		// UITexture is preferred. The Renderer path sets the offset through .material, which gives
		// that renderer its own material instance.
		if (m_tex != null)
		{
			m_tex.uvRect = new Rect(x, y, 1f, 1f);
		}
		else if (m_render != null)
		{
			m_render.material.mainTextureOffset = new Vector2(x, y);
		}
	}

	private void Awake()
	{
		m_tex = gameObject.GetComponent<UITexture>();
		m_render = gameObject.GetComponent<Renderer>();
	}

	private void Start()
	{
	}
}
