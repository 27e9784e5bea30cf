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
		// Screens up to 512 pixels tall use a scale of 1. Taller screens scale by height/512 up to
		// 1.5; beyond that the scale goes back to 1. Example: 720 gives 1.406, but 1080 gives
		// 2.11, which is reset to 1.
		float width = 1f;
		float num = 1f;
		if (Screen.height > 512)
		{
			num = (float)Screen.height / 512f;
			if (num > 1.5f)
			{
				num = 1f;
			}
			else
			{
				width = num;
			}
		}
		GameObject gameObject = base.transform.Find("Texture-1").gameObject;
		gameObject.transform.GetComponent<UIStretch>().relativeSize.x = (gameObject.transform.GetComponent<UIStretch>().relativeSize.y = num);
		// Materials come from the table row for the current level, CurrentSceneIndex+1. If the
		// name is empty, row 1 is used instead. A name that is not in m_dicMat throws.
		string material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(gameInfo.getInstance().CurrentSceneIndex + 1, 1);
		if (string.IsNullOrEmpty(material1Name))
		{
			material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(1, 1);
		}
		gameObject.transform.GetComponent<UITexture>().material = m_dicMat[material1Name];
		gameObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[material1Name].mainTexture;
		gameObject = base.transform.Find("Texture-2").gameObject;
		gameObject.transform.GetComponent<UIStretch>().relativeSize.x = (gameObject.transform.GetComponent<UIStretch>().relativeSize.y = num);
		material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial2Name(gameInfo.getInstance().CurrentSceneIndex + 1, 2);
		if (string.IsNullOrEmpty(material1Name))
		{
			material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial2Name(1, 2);
		}
		gameObject.transform.GetComponent<UITexture>().material = m_dicMat[material1Name];
		gameObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[material1Name].mainTexture;
		gameObject = base.transform.Find("Texture-3").gameObject;
		gameObject.transform.GetComponent<UIStretch>().relativeSize.x = (gameObject.transform.GetComponent<UIStretch>().relativeSize.y = num);
		material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial3Name(gameInfo.getInstance().CurrentSceneIndex + 1, 3);
		if (string.IsNullOrEmpty(material1Name))
		{
			material1Name = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial3Name(1, 3);
		}
		gameObject.transform.GetComponent<UITexture>().material = m_dicMat[material1Name];
		gameObject.transform.GetComponent<UITexture>().mainTexture = m_dicMat[material1Name].mainTexture;
	}

	private void Awake()
	{
		// Materials are keyed by name, and the first one with a given name wins. Awake runs before
		// Start, so the lookup is ready there.
		if (m_matBG.Length > 0 && m_dicMat.Count <= 0)
		{
			int num = m_matBG.Length;
			for (int i = 0; i < num; i++)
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
