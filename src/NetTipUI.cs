/*
 * Network tip panel whose text is read and written through the label on its own GameObject.
 * Showing and closing switch that GameObject on and off, and closing does nothing when it is
 * already inactive.
 */
using UnityEngine;

public class NetTipUI : UIBase
{
	public NetTipUI()
	{
	}

	public static NetTipUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("NetTipUI") as NetTipUI;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		this._uiLabel = gameObject.GetComponent<UILabel>();
		gameObject.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_NetTip;
	}

	public bool isActive
	{
		get
		{
			return gameObject.activeSelf;
		}
	}

	public string SetUILabel
	{
		get
		{
			return this._uiLabel.text;
		}
		set
		{
			this._uiLabel.text = value;
		}
	}

	public void ShowNetTip()
	{
		gameObject.SetActive(true);
	}

	public void CloseNetTip()
	{
		if (this.isActive)
		{
			gameObject.SetActive(false);
		}
	}

	private static NetTipUI _instance = null;

	private UILabel _uiLabel;
}
