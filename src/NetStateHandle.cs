/*
 * Turns connection events and local error codes into on-screen feedback. handleNet takes an
 * integer flag from the network side and checks the current game state from gameInfo. It then
 * calls handleNetTip with a tip type and a dialog mode: 1 on login, 2 on the middle UI, 3 in game.
 * handleNetTip shows or hides the reconnect indicator, restarts the heartbeat wait coroutine,
 * force-closes loading to show a localized dialog, and toggles NGUI input through the UI camera.
 * handleException force-closes loading, then passes each error code, by state, to one of two
 * private handlers that look up its text and show it.
 */
using UnityEngine;
using gameConfig;
using Defines;

public class NetStateHandle : Singleton<NetStateHandle>
{
	/// <summary>
	/// Set true by the first successful connect in handleNet and never cleared in this class. Both
	/// flags can also be written through their properties.
	/// </summary>
	private bool mHasConnectService = false;
	private bool mHasNetDown = false;
	
	public NetStateHandle()
	{
	}
	
	public bool HasConnectService
	{
		get {return mHasConnectService;}
		set {mHasConnectService = value;}
	}
	
	public bool HasNetDown
	{
		get {return mHasNetDown;}
		set {mHasNetDown = value;}
	}

	/// <summary>
	/// Most UI changes are skipped while the state is OnLoading, so tips raised during a load are
	/// dropped rather than queued. modle is passed unchanged to TipDialogUI.ShowTips.
	/// </summary>
	public void handleNetTip(NetTipType type, int modle)
	{
		switch(type)
		{
		case NetTipType.Connect:
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				NetStateTips.Instance.Hide();
			}
			// Runs even during loading, so input comes back after an earlier Reconnect turned the
			// camera off.
			SetUiCameraEnable(true);
			break;

		case NetTipType.Reconnect:
			// Stops the heartbeat wait while reconnecting; a later Heart event starts it again.
			Global.Instance.StopCoroutineByName("waitNextHeart");
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				NetStateTips.Instance.Show();
				// Turns off UI input while the reconnect indicator is up. Connect or a failure
				// dialog turns it back on.
				SetUiCameraEnable(false);
			}
			break;
		
		case NetTipType.Heart:
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				NetStateTips.Instance.Hide();
			}
			Global.Instance.StopCoroutineByName("waitNextHeart");
			// Stopping before starting makes each heartbeat begin a new wait instead of letting
			// the old one run out.
			Global.Instance.StartCoroutineByName("waitNextHeart");
			break;
		
		case NetTipType.Down:
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				// Closes any loading overlay by force before the dialog appears. The Maintenance
				// and Full branches repeat these steps with strings 1506 and 1507 instead of 1505.
				LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);

				NetStateTips.Instance.Hide();
				TipDialogUI.Instance.ShowTips(modle, FishUtil.LoadStringCsvFromDict(1505), true, false, null);
				// Input must be on again so the player can answer the dialog, even if Reconnect
				// had disabled it.
				SetUiCameraEnable(true);
			}
			break;

		case NetTipType.Maintenance:
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);

				NetStateTips.Instance.Hide();
				TipDialogUI.Instance.ShowTips(modle, FishUtil.LoadStringCsvFromDict(1506), true, false, null);
				SetUiCameraEnable(true);
			}
			break;

		case NetTipType.Full:
			if (gameInfo.getInstance().CurrentState != GameState.OnLoading)
			{
				LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);

				NetStateTips.Instance.Hide();
				TipDialogUI.Instance.ShowTips(modle, FishUtil.LoadStringCsvFromDict(1507), true, false, null);
				SetUiCameraEnable(true);
			}
			break;	

		default:
			break;
		}
	}
	
	/// <summary>
	/// Flags map to tip types: 0 Connect, 1 Reconnect, 2 Down, 3 Heart, 4 Maintenance, 5 Full; any
	/// other value is ignored. strSrvTips is read only for flag 4.
	/// </summary>
	public void handleNet(int flag, string strSrvTips = "")
	{
		switch(flag)
		{
		case 0:
			// A connect clears the down flag in every state, but the tip is only updated in game.
			mHasNetDown = false;
			if(!mHasConnectService)
			{
				mHasConnectService = true;
			}
			if (gameInfo.getInstance().CurrentState == GameState.OnGame)
			{
				handleNetTip(NetTipType.Connect, 3);
			}
            break;
        case 1:
	        if (gameInfo.getInstance().CurrentState == GameState.OnGame)
	        {
		        handleNetTip(NetTipType.Reconnect, 3);
	        }
	        break;
        case 2:
	        // A lost connection is reported in game, on the middle UI and on login, with modes 3,
	        // 2 and 1. In any other state it is ignored.
	        if (gameInfo.getInstance().CurrentState == GameState.OnGame)
	        {
		        handleNetTip(NetTipType.Down, 3);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
	        {
		        handleNetTip(NetTipType.Down, 2);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
	        {
		        handleNetTip(NetTipType.Down, 1);
	        }
	        break;
        case 3:
	        // Compares against GameState.onLoad rather than the OnLoading used in handleNetTip, so
	        // a heartbeat is handled in every state except onLoad.
	        if (gameInfo.getInstance().CurrentState != GameState.onLoad)
	        {
		        handleNetTip(NetTipType.Heart, 5);
	        }
	        break;
        case 4:
	        // Server-supplied text takes precedence over the state checks. It is shown in any
	        // state with mode 0, without touching the reconnect indicator or the UI camera.
	        if (!string.IsNullOrEmpty(strSrvTips))
	        {
		        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);

		        TipDialogUI.Instance.ShowTips(0, strSrvTips, true, false, null);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnGame)
	        {
		        handleNetTip(NetTipType.Maintenance, 3);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
	        {
		        handleNetTip(NetTipType.Maintenance, 2);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
	        {
		        handleNetTip(NetTipType.Maintenance, 1);
	        }
	        break;
        case 5:
	        // Unlike the down and maintenance cases, there is no login branch, so a full server
	        // during login shows nothing.
	        if (gameInfo.getInstance().CurrentState == GameState.OnGame)
	        {
		        handleNetTip(NetTipType.Full, 3);
	        }
	        else if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
	        {
		        handleNetTip(NetTipType.Full, 2);
	        }
	        break;
        default:
			break;
		}
	}
	
	/// <summary>
	/// Loading is force-closed first for every code, including codes that then show nothing, such
	/// as EC_UNKNOWN, EC_WiXin_Unauth and the not-enough codes in game.
	/// </summary>
	public void handleException(Defines.LOCAL_ERROR_CODE errorCode)
	{
		LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);

		switch (errorCode)
		{
		case Defines.LOCAL_ERROR_CODE.EC_UNKNOWN:
			{
                //暂时没有定义未知异常的提示
            }
			break;
		case Defines.LOCAL_ERROR_CODE.EC_Login_1:
			{
                if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
                {
                    LoginExceptionHandle(errorCode);
                }
            }
			break;
        case Defines.LOCAL_ERROR_CODE.EC_Login_2:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
		// This code, the register codes and EC_GetUserInfo_Faild are handled on both the login and
		// middle UI screens, each screen by its own handler.
		case Defines.LOCAL_ERROR_CODE.EC_checkAndGetUserInfo_1:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
				{
					LoginExceptionHandle(errorCode);
				}
                else if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
			break;
		case Defines.LOCAL_ERROR_CODE.EC_ImageIndex_ERROR:
		case Defines.LOCAL_ERROR_CODE.EC_NickName_ERROR:
		case Defines.LOCAL_ERROR_CODE.EC_Phonenum_ERROR:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
		case Defines.LOCAL_ERROR_CODE.EC_registerUserInfo_1:
		case Defines.LOCAL_ERROR_CODE.EC_registerUserInfo_2:
		case Defines.LOCAL_ERROR_CODE.EC_registerUserInfo_3:
		case Defines.LOCAL_ERROR_CODE.EC_registerUserInfo_4:
        case Defines.LOCAL_ERROR_CODE.EC_GetUserInfo_Faild:
			{
                if (gameInfo.getInstance().CurrentState == GameState.OnLogin)
                {
                    LoginExceptionHandle(errorCode);
                }
                else if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
			break;
		case Defines.LOCAL_ERROR_CODE.EC_drawCoin_1:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_drawCoin_2:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_drawCoin_3:
		case Defines.LOCAL_ERROR_CODE.EC_depositCoin_1:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_depositCoin_2:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
        case Defines.LOCAL_ERROR_CODE.EC_JJHBind_Have:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case Defines.LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case Defines.LOCAL_ERROR_CODE.EC_PC_JJH_CLOSEBANK:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
		case Defines.LOCAL_ERROR_CODE.EC_ExchangeCharm_TooManyTimes:
		case Defines.LOCAL_ERROR_CODE.EC_ExchangeCharm_1:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_ExchangeCharm_2:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_queryCharm_1:
		case Defines.LOCAL_ERROR_CODE.EC_ExchangeCharm_3:
		case Defines.LOCAL_ERROR_CODE.EC_BANKPASSWORDERROR:
			{
				if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
				{
					MiddleSenceExceptionHandle(errorCode);
				}
			}
			break;
		case Defines.LOCAL_ERROR_CODE.EC_Register_SMS_TimeOut:
		case Defines.LOCAL_ERROR_CODE.EC_Register_Phone_Registered:
		case Defines.LOCAL_ERROR_CODE.EC_Register_SMS_NumMax:
		case Defines.LOCAL_ERROR_CODE.EC_Register_SMS_60S:
		case Defines.LOCAL_ERROR_CODE.EC_Register_Fail_Try_Again:
		case Defines.LOCAL_ERROR_CODE.EC_Register_Often:
			{
                // These registration codes go to the login handler on both the login and middle UI
                // screens.
                if (gameInfo.getInstance().CurrentState == GameState.OnLogin
                    || gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    LoginExceptionHandle(errorCode);
                }
			}
			break;
        case Defines.LOCAL_ERROR_CODE.EC_WiXin_Unauth:
            {
            }
            break;   
        case Defines.LOCAL_ERROR_CODE.EC_WIN_ENOUGH:
            {
                // Routed to LoginExceptionHandle on the middle UI. That handler and
                // MiddleSenceExceptionHandle differ only in their log text and the
                // EC_PC_JJHLOGIN_ERROR check.
                if (gameInfo.getInstance().CurrentState == GameState.OnMiddleUI)
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
        case Defines.LOCAL_ERROR_CODE.EC_Jinbi_NotEnough:
            {
                // In game a shortage produces no dialog here; in every other state the login
                // handler shows the text.
                if (gameInfo.getInstance().CurrentState == GameState.OnGame)
                {
                }
                else
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
        case Defines.LOCAL_ERROR_CODE.EC_Zuanshi_NotEnough:
            {
                if (gameInfo.getInstance().CurrentState == GameState.OnGame)
                {
                }
                else
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
		default:
			{
				// Codes without their own case show their text with mode 4 in any state. If no
				// text is found, nothing further happens and no log line is written.
				string errorContent = FishUtil.FindErrorContentFromErrorType(errorCode);
				
				if (string.IsNullOrEmpty(errorContent))
				{
					return;
				}

				TipDialogUI.Instance.ShowTips(4, errorContent, true, false, null);
			}
			break;
		}
	}
	
	/// <summary>
	/// Goes from UIRoot to its child named Camera and then to its UICamera component. It returns
	/// early when UIRoot is null or the component is missing. Enabling the component lets NGUI
	/// handle input again.
	/// </summary>
	private void SetUiCameraEnable(bool bEnabled)
	{
		if (SceneMgr.Instance.UIRoot== null)
		{
			return;	
		}
		GameObject cameraObject = SceneMgr.Instance.UIRoot.transform.Find("Camera").gameObject;
		if (null == cameraObject)
		{
			return;	
		}
		UICamera uiCamera = cameraObject.GetComponent<UICamera>();
		if (null == uiCamera)
		{
			return;
		}
		uiCamera.enabled = bEnabled;
	}
	
	/// <summary>
	/// A missing text entry is logged and nothing is shown. Otherwise a mode-4 dialog appears, then
	/// loading is closed with the common type, not the forced one.
	/// </summary>
	private void LoginExceptionHandle(Defines.LOCAL_ERROR_CODE errorCode)
	{
		string errorContent = FishUtil.FindErrorContentFromErrorType(errorCode);
		if (string.IsNullOrEmpty(errorContent))
		{
			Debug.Log("Can't find login error code:" + errorCode);
			return;
		}
		TipDialogUI.Instance.ShowTips(4, errorContent, true, false, null);
		LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
	}
	
	private void MiddleSenceExceptionHandle(Defines.LOCAL_ERROR_CODE errorCode)
	{
        string errorContent = FishUtil.FindErrorContentFromErrorType(errorCode);
        if (string.IsNullOrEmpty(errorContent))
        {
            Debug.Log("Can't find middle error code:" + errorCode);
            return;
        }
        // This code's text is looked up but never shown. A missing entry still gets logged, while
        // a found one is discarded.
        if (errorCode == Defines.LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR)
        {
            return;
        }
        TipDialogUI.Instance.ShowTips(4, errorContent, true, false, null);
		LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
    }
}
