/*
 * Shows a rules panel with a checkbox whose state is kept in PlayerPrefs under
 * "auto_fish_redtask_tip". onShow activates the panel and loads the saved value into the toggle.
 * Each toggle change writes 1 for checked or 0 for unchecked and saves at once, and the close
 * button only deactivates the panel.
 */
using Debugger;
using UnityEngine;

public class Panel_RedRule : UIBase
{

    private static Panel_RedRule _instance = null;
    private GameObject _closeButton;
    private UIToggle _uiToggle;
    private UILabel _txtRule1, _txtRule2, _txtRule3;

    public static new Panel_RedRule Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_RedRule") as Panel_RedRule;
            }
            return _instance;
        }
    }

    public void onShow()
    {
        this.gameObject.SetActive(true);
        RefreshUI();
    }

    protected override void V_Init()
    {
        base.V_Init();
        this.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_RedRule;
        this.transform.localPosition = new Vector3(0, 0, -200);
        _txtRule1 = this.transform.Find("TxtRule1").GetComponent<UILabel>();
        _txtRule2 = this.transform.Find("TxtRule2").GetComponent<UILabel>();
        _txtRule3 = this.transform.Find("TxtRule3").GetComponent<UILabel>();

        _closeButton = this.transform.Find("BtnClose").gameObject;
        UIEventListener.Get(_closeButton).onClick = onCloseBtClick;

        _uiToggle = this.transform.Find("TGAgree").GetComponent<UIToggle>();
        // The change handler is registered through NGUI's EventDelegate list rather than
        // UIEventListener.
        EventDelegate.Add(_uiToggle.onChange, onAgreeStatChange);
    }

    /// <summary>
    /// 退出按钮响应
    /// </summary>
    private void onCloseBtClick(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 不再显示勾选状态改变
    /// </summary>
    private void onAgreeStatChange()
    {
        UnityEngine.Debug.Log("onAgreeStatChange" + (_uiToggle.value == true ? 1 : 0));
        // Saving immediately keeps the choice even if the app is closed before a later PlayerPrefs
        // flush.
        PlayerPrefs.SetInt("auto_fish_redtask_tip", (_uiToggle.value == true ? 1 : 0));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUI()
    {
        // A missing key reads as 0, so the toggle starts unchecked; a saved 1 shows it checked.
        bool isShow = PlayerPrefs.GetInt("auto_fish_redtask_tip", 0) == 0;
        _uiToggle.value = !isShow;
    }

}
