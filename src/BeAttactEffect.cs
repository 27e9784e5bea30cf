/*
 * Flashes a character's material red when it is hit. Awake caches the first material of the
 * SkinnedMeshRenderer on this object, or on a child if this object has none, and saves its _Color.
 * Play arms a 0.4 second timer. Update counts it down, switching _Color between pure red and the
 * saved colour, and restores the saved colour when the timer ends.
 */
using UnityEngine;
using Defines;

public class BeAttactEffect : MonoBehaviour {
	private float m_fTime = 0;
	Material m_mat = null;
	private float m_fColR = 1.0f;
	private float m_fColG = 1.0f;
	private float m_fColB = 1.0f;

	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
		if (null == m_mat)
		{
			SkinnedMeshRenderer skinner = gameObject.transform.GetComponent<SkinnedMeshRenderer>();
			if (skinner == null)
			{
				skinner = gameObject.transform.GetComponentInChildren<SkinnedMeshRenderer>();
			}
			if (skinner != null)
			{
				m_mat = skinner.materials[0];
			}
			
			if (m_mat != null)
			{
				Color color = m_mat.GetColor("_Color");
				m_fColR = color.r;
				m_fColG = color.g;
				m_fColB = color.b;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if (m_mat != null && m_fTime > 0)
		{			
			Color color = m_mat.GetColor("_Color");
			m_fTime -= Time.deltaTime; 
			// From 0.4 the sequence runs: red until 0.3, the saved colour until 0.2, then red
			// again until the timer reaches zero. The green-channel checks make each SetColor
			// happen once per phase rather than every frame.
			if (m_fTime > 0.3f && color.g >=  m_fColG)
			{
				m_mat.SetColor("_Color", new Color(1.0f, 0.0f, 0.0f, 1.0f));               
			}
			else if (m_fTime > 0.2f && m_fTime < 0.3f && color.g <= 0.0f)
			{
				m_mat.SetColor("_Color", new Color(m_fColR, m_fColG, m_fColB, 1.0f));
			}
			else if (m_fTime > 0.1f && m_fTime < 0.2f && color.g >=  m_fColG)
			{
				m_mat.SetColor("_Color", new Color(1.0f, 0.0f, 0.0f, 1.0f));
			}
			
			if (m_fTime <= 0.0f)
			{
				m_fTime = 0;
				m_mat.SetColor("_Color", new Color(m_fColR, m_fColG, m_fColB, 1.0f));
			}
		}
	}
	public void Reset()
	{
		m_fTime = 0;
	}
	public void Play()
	{
		if (m_mat != null)
		{
			m_fTime = 0.4f;// 受击变红0.4秒
		}
		else
		{
			NGUIDebug.Log("mat is null");
		}
	}
}
