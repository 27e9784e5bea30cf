/*
 * Exit prompt with two purchase buttons, whose message depends on the room type. onShow stores the
 * flag, opens the panel, calls Lua PayUtil.SetShowPayReward with true and fills the text. The
 * close and exit buttons, and OnDestroy, each send false again. The two buy buttons start
 * different payments through Lua GameCenterUtil and leave the panel open.
 */
using UnityEngine;
using LuaFramework;

public class PanelTipExitVip : UIBase
{
	public PanelTipExitVip()
	{
	}

	public static PanelTipExitVip Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("PanelTipExitVip") as PanelTipExitVip;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		// Uses the same depth constant as PanelTipExit.
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PanelTipExit;
		transform.localPosition = new Vector3(0f, 0f, -200f);
		this._closeButton = transform.Find("BtnClose").gameObject;
		UIEventListener.Get(this._closeButton).onClick = new UIEventListener.VoidDelegate(this.onCloseBtClick);
        this._exitButton = transform.Find("BtnExit").gameObject;
        UIEventListener.Get(this._exitButton).onClick = new UIEventListener.VoidDelegate(this.onExit);
        this._btnBuy1 = transform.Find("BtnBuy1").gameObject;
        UIEventListener.Get(this._btnBuy1).onClick = new UIEventListener.VoidDelegate(this.OnBuy1);
        this._btnBuy2 = transform.Find("BtnBuy2").gameObject;
        UIEventListener.Get(this._btnBuy2).onClick = new UIEventListener.VoidDelegate(this.OnBuy2);
        this._txtMsg = transform.Find("TxtMsg").gameObject.GetComponent<UILabel>();
        this._txtMsg1 = transform.Find("TxtMsg1").gameObject.GetComponent<UILabel>();
    }

    /// <summary>
    /// Sends false on destroy as well, so the flag is cleared even when the panel goes away without
    /// a button press.
    /// </summary>
    private void OnDestroy()
    {
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", false);
    }

    public void onShow(bool bForceExit)
	{
		this._bForceExit = bForceExit;
		gameObject.SetActive(true);
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", true);
        this.RefreshUI();
	}

	private void onCloseBtClick(GameObject obj)
	{
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", false);
        gameObject.SetActive(false);
	}

    private void onExit(GameObject obj)
    {
        LuaFramework.Util.CallMethod("PayUtil", "SetShowPayReward", false);
        gameObject.SetActive(false);
        SceneMgr.Instance.QuitGameScene();
    }

    private void OnBuy1(GameObject obj)
    {
        LuaFramework.Util.CallMethod("GameCenterUtil", "StartPayFish6");
    }

    private void OnBuy2(GameObject obj)
	{
        //接入支付回调
        LuaFramework.Util.CallMethod("GameCenterUtil", "StartPayFishMonth", false);
    }

	/// <summary>
	/// In room type 2 the message shows the shots still needed, and the second message stays
	/// visible only while the monthly VIP is expired. Other room types get a fixed message, and the
	/// second one is hidden.
	/// </summary>
	private void RefreshUI()
	{
		if (gameInfo.getInstance().UserGameInfo.roomType == 2)
		{
			Defines.RedTaskInfoStat taskStat = RedTaskHelper.GetRedTaskStat();
			// Shots are ceil((totalPoint - curPoint) / GunValue), computed in float so a partial
			// shot rounds up. With totalPoint 1000, curPoint 390 and GunValue 50, that is 610 / 50
			// = 12.2, shown as 13.
			long pointsLeft = taskStat.totalPoint - taskStat.curPoint;
			this._txtMsg.text = string.Format("船长只需要再发射{0}炮就可以获得红包券，是否现在退出?"
                , Mathf.Ceil(pointsLeft / (float)gameInfo.getInstance().UserGameInfo.GunValue));

			this._txtMsg1.gameObject.SetActive(RedTaskHelper.GetIsMonthVIPExpired());
		}
		else
		{
            this._txtMsg.text = string.Format("金豆不足啦，是否购买礼包继续游戏？");

            this._txtMsg1.gameObject.SetActive(false);
		}
        UIButton btBuy2 = this._btnBuy2.GetComponent<UIButton>();
        // Buy button 2's normal sprite switches between two names depending on whether the monthly
        // VIP is expired.
        btBuy2.normalSprite = RedTaskHelper.GetIsMonthVIPExpired() ? "36yuangoumai" : "30yuanxufei";
	}

	private static PanelTipExitVip _instance = null;

	private GameObject _closeButton;

	private GameObject _exitButton;

	private GameObject _btnBuy1;

    private GameObject _btnBuy2;

    private UILabel _txtMsg;

	private UILabel _txtMsg1;

	private bool _bForceExit;
}
