/*
 * Base for scrolling backgrounds. It stores x and y scroll speeds, and Update calls the virtual
 * Move once per frame for subclasses to apply.
 */
using CST;
using PureMVC.Patterns;
using UnityEngine;

public class BackMoveBase : MonoBehaviour
{
	[SerializeField]
	public float m_fScrollSpeedX = 1f;

	[SerializeField]
	public float m_fScrollSpeedY;

	protected UITexture m_tex;

	protected Renderer m_render;

	public void InitBackMove(float fx, float fy)
	{
		m_fScrollSpeedX = fx;
		m_fScrollSpeedY = fy;
	}

	protected virtual void Move()
	{
	}

	public virtual void GetRender()
	{
	}

	private void Update()
	{
		Move();
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}
}
