/*
 * Red-packet reward popup. The task index given to onShow only picks the displayed name and icon.
 * Claiming instead reads the finished task from RedTaskHelper, sends the reward request for that
 * task's id and closes. Closing, cancelling and a claim all just hide the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaFramework;

public class PanelGetRedReward : UIBase
{
	public PanelGetRedReward()
	{
	}

	public static PanelGetRedReward Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("PanelGetRedReward") as PanelGetRedReward;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PanelGetRedReward;
		transform.localPosition = new Vector3(0f, 0f, -200f);
		this._closeButton = transform.Find("BtnClose").gameObject;
		UIEventListener.Get(this._closeButton).onClick = new UIEventListener.VoidDelegate(this.onCloseBtClick);
		this._btnGetReward = transform.Find("GoGet/BtnGet").gameObject;
		UIEventListener.Get(this._btnGetReward).onClick = new UIEventListener.VoidDelegate(this.onGetReward);
		this._btnCancel = transform.Find("GoGet/BtnContinue").gameObject;
		UIEventListener.Get(this._btnCancel).onClick = new UIEventListener.VoidDelegate(this.onCancel);
		this._nodeGet = transform.Find("GoGet").gameObject;
		this._txtGetMsg = transform.Find("GoGet/bg1/TxtMsg").gameObject.GetComponent<UILabel>();
		this._sprIcon = transform.Find("GoGet/bg2/SprIcon").gameObject.GetComponent<UISprite>();
		this._txtName = transform.Find("GoGet/bg2/TxtName").gameObject.GetComponent<UILabel>();
	}

	public void onShow(int taskIdx)
	{
		gameObject.SetActive(true);
		this.RefreshUI(taskIdx);
	}

	private void onCloseBtClick(GameObject obj)
	{
		gameObject.SetActive(false);
	}

	private void onGetReward(GameObject obj)
	{
        gameInfo gameInfo = gameInfo.getInstance();
        // taskIdx in the stat is 1-based and 0 means no task is finished; a taskIdx of 2 maps to
        // redTaskInfoList[1].
        Defines.RedTaskInfoStat boxStat = RedTaskHelper.GetRedTaskStat();
        List<Defines.RedTaskInfo> redTaskInfoList = gameInfo.redTaskInfoList;
        if (redTaskInfoList == null || redTaskInfoList.Count == 0)
        {
            return;
        }
        if (boxStat.taskIdx == 0)
		{
			Debug.Log("no task finish!");
			return;
		}
        Defines.RedTaskInfo info = redTaskInfoList[boxStat.taskIdx - 1];
        // The task id is sent as its decimal string; id 17 becomes "17".
        Singleton<FishMsgSendMgr>.Instance.SendGetRedTaskReward(string.Format("{0}", info.id));
		this.onCloseBtClick(null);
	}

	private void onCancel(GameObject obj)
	{
		gameObject.SetActive(false);
	}

	private void RefreshUI(int taskIdx)
	{
        gameInfo gameInfo = gameInfo.getInstance();
        List<Defines.RedTaskInfo> redTaskInfoList = gameInfo.redTaskInfoList;
        // Clamped into the list range; an empty list gives 0.
        taskIdx = Mathf.Clamp(taskIdx, 0, Mathf.Max(redTaskInfoList.Count - 1, 0));
        // The clamp bound comes from redTaskInfoList's count, and the clamped index also picks the
        // name out of RedPackNameList.
        this._txtName.text = RedTaskHelper.RedPackNameList[taskIdx];
        // Sprite names are 1-based: index 0 shows hongbao1 and index 2 shows hongbao3.
        this._sprIcon.spriteName = string.Format("hongbao{0}", taskIdx + 1);
    }

	private static PanelGetRedReward _instance = null;

	private GameObject _closeButton;

	private GameObject _btnCancel;

	private GameObject _btnGetReward;

	private GameObject _nodeVip;

	private GameObject _nodeGet;

	private UILabel _txtGetMsg;

	private UISprite _sprIcon;

	private UILabel _txtName;
}
