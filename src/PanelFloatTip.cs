/*
 * Floating message that appears and then fades out by itself. onShow activates the panel, sets the
 * text and restarts the alpha and position tweens on GoTip. When the alpha tween finishes,
 * OnAnimFinish deactivates the panel, so a tip needs no explicit close.
 */
using UnityEngine;

public class PanelFloatTip : UIBase
{
	public PanelFloatTip()
	{
	}

	public static PanelFloatTip Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("PanelFloatTip") as PanelFloatTip;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PanelFloatTip;
		transform.localPosition = new Vector3(0f, 0f, -200f);
		this._twAlpha = transform.Find("GoTip").gameObject.GetComponent<TweenAlpha>();
		this._twPosition = transform.Find("GoTip").gameObject.GetComponent<TweenPosition>();
		this._txtMsg = transform.Find("GoTip/TxtMsg").gameObject.GetComponent<UILabel>();
        this._twAlpha.AddOnFinished(new EventDelegate.Callback(this.OnAnimFinish));
	}

	public void onShow(string msg)
	{
		gameObject.SetActive(true);
		this._txtMsg.text = msg;
        this.RefreshUI();
	}

	/// <summary>
	/// Resetting, sampling at 0 and zeroing the factor returns both tweens to their start even
	/// while an earlier tip is mid-animation, so each new message replays from the beginning.
	/// </summary>
	private void RefreshUI()
	{
        this._twAlpha.ResetToBeginning();
        this._twAlpha.Sample(0, false);
        this._twAlpha.tweenFactor = 0;
        this._twAlpha.PlayForward();

        this._twPosition.ResetToBeginning();
        this._twPosition.Sample(0, false);
        this._twPosition.tweenFactor = 0;
        this._twPosition.PlayForward();
    }

    private void OnAnimFinish()
    {
        gameObject.SetActive(false);
    }

	private static PanelFloatTip _instance = null;

	private TweenAlpha _twAlpha;

	private TweenPosition _twPosition;

	private UILabel _txtMsg;
}
