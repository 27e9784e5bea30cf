/*
 * Network-state notice panel: init sets its panel depth and fills its label from string table
 * entry 1504, and showing or hiding goes through UIBase.SetVisible.
 */
using UnityEngine;

public class NetStateTips : UIBase
{
	public NetStateTips()
	{
	}

	public static NetStateTips Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("NetStateTips") as NetStateTips;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_NetStateTips;
		UILabel label = transform.Find("Label").GetComponent<UILabel>();
		label.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1504);
	}

	public void Show()
	{
		this.SetVisible(true);
	}

	public void Hide()
	{
		this.SetVisible(false);
	}

	private static NetStateTips _instance = null;
}
