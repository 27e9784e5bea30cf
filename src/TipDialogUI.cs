/*
 * Shows a modal message with an OK button and, in two-button mode, a cancel button, and handles
 * clicks according to the type passed when it was shown. ShowTip and ShowTips both route into
 * ShowTipDialog, which records the type and callback, sets the text and re-lays out the buttons
 * only when the one/two-button mode changes. Callers can check isActive or isActiveByType before
 * showing another message.
 */
using Debugger;
using System;
using UnityEngine;

public class TipDialogUI : UIBase
{

    private static TipDialogUI _instance = null;
    private GameObject _okButton;
    private GameObject _cancelButton;
    private UILabel _uiLabel;
    /// <summary>
    /// Type of the current dialog; it decides what OK and cancel do.
    /// </summary>
    private int _selectType;
    private bool _isDouble;
    private Vector3 _onePos;
    private Vector3 _twoPos;
    /// <summary>
    /// Callback from the last show; each ShowTipDialog call replaces it, and only
    /// TipType_Hall_Reward invokes it.
    /// </summary>
    private Action _cbFunc;

    public static new TipDialogUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("TipDialogUI") as TipDialogUI;
            }
            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        _uiLabel = this.transform.Find("Label").GetComponent<UILabel>();
        this.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_Tip;
        _okButton = this.transform.Find("ok").gameObject;
        UIEventListener.Get(_okButton).onClick = onOKBtClick;
        _cancelButton = this.transform.Find("cancel").gameObject;
        UIEventListener.Get(_cancelButton).onClick = onCancelBtClick;
        // OK sits centred in one-button mode and at x = -107 in two-button mode, keeping its
        // original height. RefreshUI here applies the one-button layout to match _isDouble's
        // initial false.
        _onePos = new Vector3(0.0f, _okButton.transform.localPosition.y, 0.0f);
        _twoPos = new Vector3(-107.0f, _okButton.transform.localPosition.y, 0.0f);
        RefreshUI();
    }

    private string SetUILabel
    {
        set
        {
            _uiLabel.text = value;
        }
        get { return _uiLabel.text; }
    }

    /// <summary>
    /// 当前窗口是否是开启状态
    /// </summary>
    public bool isActive
    {
        get {
            return this.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 当前窗口是否是开启状态, 且类型对应
    /// </summary>
    public bool isActiveByType(int type)
    {
        // Returns true only while the dialog is open and was last shown with this exact type.
        if (!isActive)
        {
            return false;
        }
        if (_selectType == type)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Always shows a single-button TipType_Only dialog.
    /// </summary>
    public void ShowTip(string str, bool isColor = false)
    {
        this.transform.localPosition = new Vector3(0, 0, -300);
        ShowTipDialog(Defines.Def_Tip_Type.TipType_Only, str, false);
    }

    public void ShowTips(int type, string str, bool isColor = false, bool isDouble = false, Action cbFunc = null)
    {
        this.transform.localPosition = new Vector3(0, 0, -300);
        ShowTipDialog(type, str, isDouble, cbFunc:cbFunc);
    }

    private void ShowTipDialog(int type, string str, bool isDouble = false, bool isTurntable = false,Action cbFunc = null )
    {
        FishUtil.CloseCharge();

        this.transform.localPosition = new Vector3(0, 0, -300);
        _selectType = type;
        this.gameObject.SetActive(true);
        SetUILabel = str;
        _cbFunc = cbFunc;
        // Layout is redone only when the mode changes, because the button positions persist
        // between shows.
        if (isDouble != _isDouble)
        {
            _isDouble = isDouble;
            RefreshUI();
        }

        
    }

    public void CloseTipDialog()
    {
        this.gameObject.SetActive(false);
    }

    private void RefreshUI(bool isTurntable = false)
    {
        _okButton.transform.localPosition = _isDouble ? _twoPos : _onePos;
        _cancelButton.SetActive(_isDouble);
    }

    private void onOKBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        // The dialog closes before the type's action runs, so an action is free to open another
        // dialog.
        CloseTipDialog();
        switch (_selectType)
        {
            case Defines.Def_Tip_Type.TipType_LoseConnection:
                LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Common);
                break;
            case Defines.Def_Tip_Type.TipType_Network_Update:
                break;
            case Defines.Def_Tip_Type.TipType_Update:
            case Defines.Def_Tip_Type.TipType_Login_TimeOut:
                Global.Instance.Reset();
                break;
            case Defines.Def_Tip_Type.TipType_Only:
                break;
            case Defines.Def_Tip_Type.TipType_Quit:
                try
                {
                    CloseTipDialog();
                    SceneMgr.Instance.QuitGameScene();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                }
               
                break;
            case Defines.Def_Tip_Type.TipType_LvActivity:
                break;
            case Defines.Def_Tip_Type.TipType_LvUp:
                break;
            case Defines.Def_Tip_Type.TipType_UnLockActivityGun:
                break;
            case Defines.Def_Tip_Type.TipType_LossSubsidy:
                FishUtil.OpenCharge();
                break;
            case Defines.Def_Tip_Type.TipType_Hall_Reward:
                if (_cbFunc != null)
                {
                    _cbFunc();
                }
                break;
            default:
                break;
        }
    }

    private void onCancelBtClick(GameObject obj)
    {
        switch (_selectType)
        {
            case Defines.Def_Tip_Type.TipType_UnLockActivityGun:
            case Defines.Def_Tip_Type.TipType_Quit:
            case Defines.Def_Tip_Type.TipType_LvActivity:
            case Defines.Def_Tip_Type.TipType_LvUp:
            case Defines.Def_Tip_Type.TipType_LossSubsidy:
            case Defines.Def_Tip_Type.TipType_Hall_Reward:
                CloseTipDialog();
                break;
            // Types not listed above, such as TipType_Only and the update and connection types,
            // quit the application on cancel.
            default:
                Application.Quit();
                break;
        }
    }
}
