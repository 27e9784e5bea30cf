/*
 * Sets up three layered background textures when the scene starts. Awake indexes the
 * inspector-assigned materials by name. Start runs later, so the index is ready when it scales
 * each texture's UIStretch to the screen height. Start then gives each layer the material named in
 * the tollgate CSV for the current scene.
 */
using System;
using System.Collections.Generic;
using CST;
using PureMVC.Patterns;
using UnityEngine;

public class BGEffect : MonoBehaviour
{
	public Material[] m_matBG;

	private Dictionary<string, Material> m_dicMat = new Dictionary<string, Material>();

	private void Start()
	{
		float width = 1f;
		float scale = 1f;
		// Screens taller than 512 pixels scale by height/512, but only up to 1.5. For example, 720
		// gives 1.40625. 1080 gives about 2.11, which is over the limit, so the scale goes back to
		// 1.
		if (Screen.height > 512)
		{
			scale = Screen.height / 512f;
			if (scale > 1.5f)
			{
				scale = 1f;
			}
			else
			{
				width = scale;
			}
		}
		GameObject textureObject = transform.Find("Texture-1").gameObject;
		// The same scale goes to both x and y of the stretch, which keeps the texture's aspect
		// ratio.
		textureObject.transform.GetComponent<UIStretch>().relativeSize.x = (textureObject.transform.GetComponent<UIStretch>().relativeSize.y = scale);
		string materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(gameInfo.getInstance().CurrentSceneIndex + 1, 1);
		// Row CurrentSceneIndex+1 is read. If that row has no name, row 1 is used. The name must
		// match a material in m_matBG, or the dictionary lookup throws.
		if (string.IsNullOrEmpty(materialName))
		{
			materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(1, 1);
		}
		textureObject.transform.GetComponent<UITexture>().material = m_dicMat[materialName];
		textureObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[materialName].mainTexture;
		textureObject = transform.Find("Texture-2").gameObject;
		textureObject.transform.GetComponent<UIStretch>().relativeSize.x = (textureObject.transform.GetComponent<UIStretch>().relativeSize.y = scale);
		materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial2Name(gameInfo.getInstance().CurrentSceneIndex + 1, 2);
		if (string.IsNullOrEmpty(materialName))
		{
			materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial2Name(1, 2);
		}
		textureObject.transform.GetComponent<UITexture>().material = m_dicMat[materialName];
		textureObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[materialName].mainTexture;
		textureObject = transform.Find("Texture-3").gameObject;
		textureObject.transform.GetComponent<UIStretch>().relativeSize.x = (textureObject.transform.GetComponent<UIStretch>().relativeSize.y = scale);
		materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial3Name(gameInfo.getInstance().CurrentSceneIndex + 1, 3);
		if (string.IsNullOrEmpty(materialName))
		{
			materialName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial3Name(1, 3);
		}
		textureObject.transform.GetComponent<UITexture>().material = m_dicMat[materialName];
		textureObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[materialName].mainTexture;
	}

	private void Awake()
	{
		// The index is built only when it is still empty. Materials with duplicate names keep the
		// first one.
		if (m_matBG.Length > 0 && m_dicMat.Count <= 0)
		{
			for (int i = 0; i < m_matBG.Length; i++)
			{
				if (!m_dicMat.ContainsKey(m_matBG[i].name))
				{
					m_dicMat.Add(m_matBG[i].name, m_matBG[i]);
				}
			}
		}
	}

	private void Update()
	{
	}
}
