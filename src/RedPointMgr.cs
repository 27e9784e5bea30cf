using CST.CSVFile;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps red-dot GameObjects registered by module type and turns them on or off. Of all the module
/// types, only the mail dot is acted on, and only while the game is in the middle-UI state.
/// </summary>
public class RedPointMgr : Singleton<RedPointMgr>
{
	private bool m_bMail;

	private Dictionary<emRedPointModel, GameObject> m_dicRedObj = new Dictionary<emRedPointModel, GameObject>();

	public void Reset()
	{
		m_dicRedObj.Clear();
		m_bMail = false;
	}

	public void RegisterModel(emRedPointModel emType, GameObject objRedPointParent)
	{
		// The parent must have a child named Sprite_RedPoint. Registering a type again replaces
		// its earlier dot.
		GameObject redPoint = objRedPointParent.transform.Find("Sprite_RedPoint").gameObject;
		if (m_dicRedObj.ContainsKey(emType))
		{
			m_dicRedObj[emType] = redPoint;
		}
		else
		{
			m_dicRedObj.Add(emType, redPoint);
		}
	}

	public void UnRegisterModel(emRedPointModel emType)
	{
		if (m_dicRedObj.ContainsKey(emType))
		{
			m_dicRedObj.Remove(emType);
		}
	}

	public void updateRedPoint(emRedPointModel emType, bool bShow)
	{
		// Requests for other module types, or made outside the middle-UI state, are ignored and
		// leave m_bMail unchanged.
		if (emType == emRedPointModel.em_RED_POINT_MAIL && gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
		{
			HandleMailRedPoint(emType, bShow);
		}
	}

	private void HandleMailRedPoint(emRedPointModel emType, bool bShow)
	{
		// m_bMail caches the last state shown, so a repeat value does nothing. Reset clears it
		// with the registered dots.
		if (m_dicRedObj.ContainsKey(emType) && m_bMail != bShow)
		{
			m_bMail = bShow;
			m_dicRedObj[emType].SetActive(bShow);
		}
	}
}
