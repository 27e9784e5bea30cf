/*
 * Shows a message panel that a click on its collider closes, except within one second of ShowTip;
 * the time comes from realtimeSinceStartup, so time scale does not affect it.
 */
using Debugger;
using UnityEngine;

public class TipRedTask : UIBase
{

    private static TipRedTask _instance = null;
    private UILabel _txtMsg;
    private GameObject _btnClose;
    private float _openTime;

    public static new TipRedTask Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("TipRedTask") as TipRedTask;
            }
            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        _txtMsg = this.transform.Find("TxtMsg").GetComponent<UILabel>();
        _btnClose = this.transform.Find("Sprite_Collider").gameObject;
        UIEventListener.Get(_btnClose).onClick = OnClose;
    }

    public void ShowTip(string msg)
    {
        _txtMsg.text = msg;
        this.gameObject.SetActive(true);
        _openTime = Time.realtimeSinceStartup;
    }

    public void OnClose(GameObject go)
    {
        float time = Time.realtimeSinceStartup;
        // For example, if the panel opened at 5.2 s, a click at 5.8 s is ignored and a click at
        // 6.3 s closes it.
        if (time - _openTime < 1)
        {
            return;
        }
        this.gameObject.SetActive(false);
    }

}
