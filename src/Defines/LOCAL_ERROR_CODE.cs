/*
 * Codes are numbered implicitly from 0, so each member's position fixes which tip string it shows.
 */
namespace Defines
{
	/// <summary>
	/// Client-side error codes (NetStateHandle.handleException); the tip text of code n is string 1600+n.
	/// </summary>
	public enum LOCAL_ERROR_CODE
	{
		EC_UNKNOWN,
		EC_Login_1,
		EC_Login_2,
		EC_checkAndGetUserInfo_1,
		EC_ImageIndex_ERROR,
		EC_NickName_ERROR,
		EC_Phonenum_ERROR,
		EC_registerUserInfo_1,
		EC_registerUserInfo_2,
		EC_registerUserInfo_3,
		EC_registerUserInfo_4,
		EC_GetUserInfo_Faild,
		EC_drawCoin_1,
		EC_drawCoin_2,
		EC_drawCoin_3,
		EC_depositCoin_1,
		EC_depositCoin_2,
		EC_JJHBind_Have,
		EC_PC_JJHLOGIN_ERROR,
		EC_PC_JJH_CLOSEBANK,
		EC_ExchangeCharm_TooManyTimes,
		EC_ExchangeCharm_1,
		EC_ExchangeCharm_2,
		EC_queryCharm_1,
		EC_ExchangeCharm_3,
		EC_BANKPASSWORDERROR,
		EC_Register_SMS_TimeOut,
		EC_Register_Phone_Registered,
		EC_Register_SMS_NumMax,
		EC_Register_SMS_60S,
		EC_Register_Fail_Try_Again,
		EC_Register_Often,
		EC_WiXin_Unauth,
		EC_WIN_ENOUGH,
		EC_Jinbi_NotEnough,
		/// <summary>
		/// This is the last of 36 members, value 35, tip string 1635; inserting a member shifts the
		/// text of every code after it.
		/// </summary>
		EC_Zuanshi_NotEnough,
	}
}
