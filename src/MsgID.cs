/// <summary>
/// 消息ID: 1-5 本地套接字事件, 其余为服务器协议 (请求 Rq / 回应 Rs)
/// </summary>
public enum MsgID
{
    /// <summary>
    /// Values 1 to 5 lie far below the first protocol value 1001, so a local socket event can never
    /// share a number with a server message.
    /// </summary>
    iMSG_Socket_Start = 1,
    iMSG_Socket_Close = 2,
    iMSG_Socket_Error = 3,
    iMSG_Socket_ConnectFail = 4,
    iMSG_Socket_Timeout = 5,

    /// <summary>
    /// Requests take odd values and their replies the next even value, as 1001 and 1002; an even
    /// value whose odd partner is absent, such as 1006 or 2004, is a reply with no request of its
    /// own.
    /// </summary>
    MSGID_Login_Rq = 1001,
    MSGID_Login_Rs = 1002,
    MSGID_ExitGame_Rq = 1003,
    MSGID_ExitGame_Rs = 1004,
    MSGID_ItemNotice_Rs = 1006,
    MSGID_Heart_Rq = 1007,
    MSGID_HeartRs = 1008,

    MSGID_EnterDesk_Rq = 2001,
    MSGID_EnterDesk_Rs = 2002,
    iMSGID_SomeEnterDesk_Rs = 2004,
    iMSGID_QuitDesk_Rq = 2005,
    MSGID_QuitDesk_Rs = 2006,

    MSGID_OutFish_Rs = 3002,
    MSGID_ShootFish_Rq = 3003,
    MSGID_ShootFish_Rs = 3004,
    MSGID_SynShootFish_Rs = 3006,
    /// <summary>
    /// HitFish_Rq is answered by DeadFish_Rs, the next value, even though the names differ.
    /// </summary>
    MSGID_HitFish_Rq = 3007,
    MSGID_DeadFish_Rs = 3008,
    MSGID_FishNotice_Rs = 3010,
    MSGID_LockFish_Rq = 3011,
    MSGID_LockFish_Rs = 3012,
    MSGID_SwitchWeapon_Rq = 3013,
    MSGID_SwitchWeapon_Rs = 3014,
    MSGID_FishReward_Rq = 3015,
    MSGID_FishRewardRs = 3016,
    MSGID_Jipaiqi_Rq = 3017,
    MSGID_JipaiqiRs = 3018,

    /// <summary>
    /// GameServerStandIn answers this 4000 range from HTTP POST bodies rather than over the socket.
    /// </summary>
    MSGID_QueryRechargeList_Rq = 4001,
    MSGID_QueryRechargeList_Rs = 4002,
    MSGID_QueryVipRechargeList_Rq = 4003,
    MSGID_QueryVipRechargeList_Rs = 4004,
    MSGID_Pay_Rq = 4005,
    MSGID_Pay_Rs = 4006,
    MSGID_QueryPayResult_Rq = 4007,
    MSGID_QueryPayResult_Rs = 4008,
}
