/*
 * Exit prompt that offers a monthly VIP purchase before leaving. Opening it calls the Lua
 * PayUtil.SetShowPayReward with true, and the close button sends false before hiding. The VIP
 * button hides the panel and starts the monthly payment through Lua GameCenterUtil. The exit
 * button hides the panel and leaves the game scene through SceneMgr.
 */
using UnityEngine;
using LuaFramework;

public class PanelTipExit : UIBase
{
	public PanelTipExit()
	{
	}

	public static PanelTipExit Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("PanelTipExit") as PanelTipExit;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PanelTipExit;
		transform.localPosition = new Vector3(0f, 0f, -200f);
		this._closeButton = transform.Find("BtnClose").gameObject;
		UIEventListener.Get(this._closeButton).onClick = new UIEventListener.VoidDelegate(this.onCloseBtClick);
		this._vipButton = transform.Find("GoVip/BtnVip").gameObject;
		UIEventListener.Get(this._vipButton).onClick = new UIEventListener.VoidDelegate(this.onVip);
		this._exitButton = transform.Find("GoVip/BtnExit").gameObject;
		UIEventListener.Get(this._exitButton).onClick = new UIEventListener.VoidDelegate(this.onExit);
		this._nodeVip = transform.Find("GoVip").gameObject;
	}

	public void onShow()
	{
		gameObject.SetActive(true);
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", true);
        this.RefreshUI();
	}

	private void onCloseBtClick(GameObject obj)
	{
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", false);
        gameObject.SetActive(false);
	}

	/// <summary>
	/// This path and onExit hide the panel without sending SetShowPayReward false; only
	/// onCloseBtClick sends it.
	/// </summary>
	private void onVip(GameObject obj)
	{
		gameObject.SetActive(false);
        //接入支付回调
        LuaFramework.Util.CallMethod("GameCenterUtil", "StartPayFishMonth", false);
    }

	private void onExit(GameObject obj)
	{
		gameObject.SetActive(false);
		SceneMgr.Instance.QuitGameScene();
	}

	private void RefreshUI()
	{
	}

	private static PanelTipExit _instance = null;

	private GameObject _closeButton;

	private GameObject _vipButton;

	private GameObject _exitButton;

	private GameObject _btnCancel;

	private GameObject _btnGetReward;

	private GameObject _nodeVip;

	private GameObject _nodeGet;

	private UILabel _txtGetMsg;
}
