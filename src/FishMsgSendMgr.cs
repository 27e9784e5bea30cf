/*
 * Builds each outgoing fish-game request by filling a protos message (StrList, ShootFishRq,
 * HitFishRq and others), having FishMsgHelper.WriteMsg frame it with its message id, and then
 * sending the bytes. Socket requests go through NetWorkMgr.SendMessage, and their replies arrive
 * later in ParseFishMsg. Recharge and pay requests are posted over HTTP to m_strHttpUrl with a
 * callback that receives an int and the reply bytes. Requests without a body pass null to
 * WriteMsg.
 */
using UnityEngine;
using protos.Common;
using protos.FishNet;

public class FishMsgSendMgr : Singleton<FishMsgSendMgr> {

    /// <summary>
    /// Read once when the singleton instance is created, so a later change to PlayerInfo.HttpUrl is
    /// not seen by the HTTP requests below.
    /// </summary>
    string m_strHttpUrl = gameInfo.getInstance().PlayerInfo.HttpUrl;

    // 发送获取角色信息
    public void SendGetRoleInfo(string iToken, string iAccountID)
    {
        // StrList fields are positional: token first, then account id.
        StrList _Login = new StrList();
        _Login.strs.Add(iToken);
        _Login.strs.Add(iAccountID);
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_Login_Rq, _Login);

        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 发送退出游戏
    public void SendExitGame()
    {
        // Exit and heartbeat requests carry no body, so null is framed.
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_ExitGame_Rq, null);

        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 发送心跳
    public void SendGetHeartTime()
    {
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_Heart_Rq, null);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 发送进入桌子
    public void SendEnterDesk(int RoomID, int iWeaponID)
    {
        // Room and weapon ids travel as strings in this order. The login reply handler calls this
        // with the stored RoomID and WeaponType.
        StrList _EnterDesk = new StrList();
        _EnterDesk.strs.Add(RoomID.ToString());
        _EnterDesk.strs.Add(iWeaponID.ToString());
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_EnterDesk_Rq, _EnterDesk);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 发送退出桌子
    public void SendQuitDesk(int iDeskID, int iPlayerID)
    {
        // Desk id goes first and player id second, the same order in which ParseFishMsg reads a
        // quit-desk reply.
        StrList _QuitDesk = new StrList();
        _QuitDesk.strs.Add(iDeskID.ToString());
        _QuitDesk.strs.Add(iPlayerID.ToString());
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.iMSGID_QuitDesk_Rq, _QuitDesk);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 上行，玩家发射怪物
    public void SendShootFish(int iTableID, int iDeskID, int iPaoVal, int iPaoNums, PBPaoDan [] pbData, int iLockFishID, int iWeaponType)
    {
        // pbData must not be null. Each shell is added to the repeated paodan field in array
        // order, and paodans separately carries iPaoNums.
        ShootFishRq shootFishRq = new ShootFishRq();
        shootFishRq.weaponType = iWeaponType;
        shootFishRq.paoVal = iPaoVal;
        shootFishRq.paodans = iPaoNums;
        shootFishRq.lockfishId = iLockFishID;

        foreach (PBPaoDan paoDan in pbData)
        {
            shootFishRq.paodan.Add(paoDan);
        }

        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_ShootFish_Rq, shootFishRq);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
        
        Global.Instance.G_Debug_Log("发炮:(deskID:" + iDeskID + "),(PaoVal:" + iPaoVal + ",)(PaoNum:" + iPaoNums + "),(LockID:" + iLockFishID + ")");
    }

    // 撞鱼：撞击单个鱼，包括地爆
    public void SendHitFishNormal(int iPaoDanID, int iFishID, int[] iBoomFishIDs)
    {

        // An empty iBoomFishIDs sends a hit on iFishID alone, and each id in it is appended to
        // boomFishIds. The array must not be null.
        HitFishRq hitFishRq = new HitFishRq();
        hitFishRq.paodanId = iPaoDanID;
        hitFishRq.fishId = iFishID;
        for (int i = 0; i < iBoomFishIDs.Length; i++)
        {
            hitFishRq.boomFishIds.Add(iBoomFishIDs[i]);
        }
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_HitFish_Rq, hitFishRq);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
        
        Global.Instance.G_Debug_Log("撞鱼:(PaoDanID:" + iPaoDanID + "),(FishID:" + iFishID + "),(BoomCount:" + iBoomFishIDs.Length + ")");
    }

    // 撞鱼：撞击鱼群中的特定个数的鱼
    public void SendHitFishTide(int iPaoDanID, int iFishID, int[] iBoomFishIDs, PBFish hitFish, PBFish[] boomFishs)
    {
        HitFishRq hitFishRq = new HitFishRq();
        hitFishRq.paodanId = iPaoDanID;
        hitFishRq.fishId = iFishID;
        for (int i = 0; i < iBoomFishIDs.Length; i++)
        {
            hitFishRq.boomFishIds.Add(iBoomFishIDs[i]);
        }
        // Beyond the plain hit fields, the tide form also sends the struck fish as hitFish and
        // every boomFishs entry in hitFishs. Both arrays must be non-null.
        hitFishRq.hitFish = hitFish;
        for (int i = 0; i < boomFishs.Length; i++)
        {
            hitFishRq.hitFishs.Add(boomFishs[i]);
        }
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_HitFish_Rq, hitFishRq);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    // 发送切换炮台
    public void SendSwitchWeapon(int iWeaponType)
    {
        // The weapon type goes out wrapped in a PBInt32 message.
        PBInt32 pbint32=new PBInt32();
        pbint32.value=iWeaponType;
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_SwitchWeapon_Rq, pbint32);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }
    // 发送锁鱼
    public void SendLockFish(int iTableID, int iDeskID, int iFishID,int iType)
    {
        LockFish _LockFish = new LockFish();
        // The seat travels in pos, the same field the lock-fish reply handler reads.
        _LockFish.pos = iDeskID;
        _LockFish.fishId = iFishID;
        _LockFish.type = iType;
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_LockFish_Rq, _LockFish);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }

    public void SendGetRedTaskReward(string redTaskId)
    {
        // Logs the id, then sends it as the only StrList entry.
        Debug.Log(string.Format("SendGetRedTaskReward {0}", redTaskId));
        StrList _strList = new StrList();
        _strList.strs.Add(redTaskId);
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_FishReward_Rq, _strList);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }
    public void SendUseProp(int id,int count)
    {
        Debug.Log(string.Format("SendUseProp {0} {1}", id,count));
        FishUseProp _fishUseProp = new FishUseProp();
        _fishUseProp.id = id;
        _fishUseProp.count = count;
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_Jipaiqi_Rq, _fishUseProp);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendMessage(_Data);
    }
    public void SendGetRechargeList(System.Action<int, byte[]> act)
    {
        // The recharge and VIP list queries go over HTTP with no body, and act is handed to
        // SendPostUrl to receive the reply.
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_QueryRechargeList_Rq, null);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendPostUrl(m_strHttpUrl,_Data, act);
    }
    public void SendGetVipRechargeList(System.Action<int, byte[]> act)
    {
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_QueryVipRechargeList_Rq, null);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendPostUrl(m_strHttpUrl, _Data, act);
    }
    
    public void SendPay(System.Action<int, byte[]> act, string strNum,int iPayType)
    {
        // The order is token, game id, amount text, pay type. The query below uses token, game id,
        // order id.
        StrList _tmpList = new StrList();
        _tmpList.strs.Add(gameInfo.getInstance().PlayerInfo.GameToken);
        _tmpList.strs.Add(gameInfo.getInstance().PlayerInfo.GameID);
        _tmpList.strs.Add(strNum);
        _tmpList.strs.Add(iPayType.ToString());
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_Pay_Rq, _tmpList);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendPostUrl(m_strHttpUrl, _Data, act);
    }
    
    public void SendPayQuery(System.Action<int, byte[]> act, string strOrder)
    {
        StrList _tmpList = new StrList();
        _tmpList.strs.Add(gameInfo.getInstance().PlayerInfo.GameToken);
        _tmpList.strs.Add(gameInfo.getInstance().PlayerInfo.GameID);
        _tmpList.strs.Add(strOrder);
        byte[] _Data = Singleton<FishMsgHelper>.Instance.WriteMsg((int)MsgID.MSGID_QueryPayResult_Rq, _tmpList);
        Singleton<FishMsgHelper>.Instance.NetWorkMgr.SendPostUrl(m_strHttpUrl, _Data, act);
    }
}
