/*
 * Builds each UI panel on first request and returns the cached one afterwards: the prefab under
 * Resources/UI is instantiated beneath one root kept across scene loads, given the component named
 * like the panel (added when absent), named and initialised through UIBase, then left inactive for
 * the caller to show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LoadingTypeE
{
	em_Type_Common,
	em_Type_Force,
}

public enum emRedPointModel
{
	em_RED_POINT_MAIL,
}

/// <summary>
/// 面板管理: 按类名从 Resources/UI/类名 的界面创建面板 (创建后先隐藏), 之后返回同一个面板组件
/// </summary>
public class UIMgr : Singleton<UIMgr>
{
	private Dictionary<string, Component> _panels = new Dictionary<string, Component>();
	private GameObject _root;

	public Component GetPanelComponent(string name)
	{
		Component panel = FindPanel(name);
		if (panel != null)
			return panel;
		GameObject view = Resources.Load<GameObject>("UI/" + name);
		if (view == null)
		{
			Debug.LogError("no panel view: " + name);
			return null;
		}
		if (_root == null)
		{
			_root = new GameObject("UIPanels");
			UnityEngine.Object.DontDestroyOnLoad(_root);
		}
		GameObject go = UnityEngine.Object.Instantiate(view, _root.transform);
		go.name = name;
		panel = go.GetComponent(name);
		if (panel == null)
			panel = go.AddComponent(Type.GetType(name));
		UIBase ui = panel as UIBase;
		if (ui != null)
		{
			ui.SetUIBaseName(name);
			ui.Init();
		}
		go.SetActive(false);
		_panels[name] = panel;
		return panel;
	}

	// 已创建的面板, 没有则为 null
	public Component FindPanel(string name)
	{
		Component panel;
		// Unity's == treats a destroyed component as null, so a panel whose object was destroyed
		// reads as absent and GetPanelComponent builds it again.
		return _panels.TryGetValue(name, out panel) && panel != null ? panel : null;
	}
}
