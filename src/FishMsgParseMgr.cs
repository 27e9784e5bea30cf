/*
 * Turns each incoming fish-game message into client state and UI changes through one switch in
 * ParseFishMsg, keyed on the message id. The socket lifecycle cases act on the connection flags
 * and heartbeat times in FishMsgHelper and never read msgData, which is why it may be null. Server
 * replies are decoded with PackCodec.Deserialize into the matching protos type. Decoded values are
 * first written into the shared gameInfo singleton (PlayerInfo, UserSelf, task counters), and only
 * then are the scene, fish, bullet, tide or pay managers told, so those managers read state that
 * is already updated. Many cases act only while CurrentState is OnGame and otherwise drop the
 * message.
 */
using UnityEngine;
using protos.FishNet;
using protos.Common;

public class FishMsgParseMgr : Singleton<FishMsgParseMgr> {

    // 解析网络消息
    public void ParseFishMsg(int iMsgID, byte[] msgData = null)
    {
        // A case that reaches return leaves the whole method, not just the switch, so nothing
        // after it runs for that message.
        switch (iMsgID)
        {
            // On socket start the connection is marked live and both heartbeat times are reset
            // before FishEnter.SendMsgToSvr sends the first request, so heartbeat tracking starts
            // from the moment of connecting.
            case (int)MsgID.iMSG_Socket_Start:
                {
                    // kiem tra khi bat dau thi xoa thong bao connect timeout
                    Global.Instance.Global_Cancel_Invoke("FishSocketEnd");
                    Singleton<FishMsgHelper>.Instance.ISCONNECT = true;
                    Singleton<FishMsgHelper>.Instance.UpdateReciveHeartTime();
                    Singleton<FishMsgHelper>.Instance.UpdateSendHeartTime();
                    Singleton<NetStateHandle>.Instance.handleNet(0);
                    FishEnter.SendMsgToSvr();
                }
                break;
            // A close while a game scene exists shows a quit tip with text id 1503 from the string
            // table. Without a scene, only the flag is cleared and OnCloseHandle runs. The error
            // case below takes the same steps.
            case (int)MsgID.iMSG_Socket_Close:
                {
                    if (gameInfo.getInstance().GameScene != null)
                    {
                        TipDialogUI.Instance.ShowTips(Defines.Def_Tip_Type.TipType_Quit, Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1503), false);
                    }
                    Singleton<FishMsgHelper>.Instance.ISCONNECT = false;
                    Singleton<FishMsgHelper>.Instance.OnCloseHandle();
                }
                break;
            case (int)MsgID.iMSG_Socket_Error:
                {
                    if (gameInfo.getInstance().GameScene != null)
                    {
                        TipDialogUI.Instance.ShowTips(Defines.Def_Tip_Type.TipType_Quit, Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1503), false);
                    }
                    Singleton<FishMsgHelper>.Instance.ISCONNECT = false;
                    Singleton<FishMsgHelper>.Instance.OnCloseHandle();
                }
                break;
            case (int)MsgID.iMSG_Socket_ConnectFail:
                {
                    Singleton<FishMsgHelper>.Instance.OnConnectServerFailed();
                }
                break;
            // Timeouts are accepted and ignored here.
            case (int)MsgID.iMSG_Socket_Timeout:
                break;
            // 登陆游戏
            case (int)MsgID.MSGID_Login_Rs:
                {
                    // A login reply also marks the connection live. Role fields are copied into
                    // PlayerInfo first, and then the enter-desk request is sent at once with the
                    // stored RoomID and WeaponType.
                    Singleton<FishMsgHelper>.Instance.ISCONNECT = true;
                    RoleInfo _RoleInfo = PackCodec.Deserialize<RoleInfo>(msgData);
                    gameInfo.getInstance().PlayerInfo.RoleID = _RoleInfo.roleId;
                    gameInfo.getInstance().PlayerInfo.NickName = _RoleInfo.nick;
                    gameInfo.getInstance().PlayerInfo.IconIdx = _RoleInfo.portrait;
                    gameInfo.getInstance().PlayerInfo.VipLv = _RoleInfo.vip;
                    // RoomID is kept as a string and parsed here. int.Parse throws FormatException
                    // if it is not a whole number, and then the enter-desk request is not sent.
                    Singleton<FishMsgSendMgr>.Instance.SendEnterDesk(int.Parse(gameInfo.getInstance().PlayerInfo.RoomID), gameInfo.getInstance().PlayerInfo.WeaponType);
                }
                break;
            // 切换游戏
            case (int)MsgID.MSGID_ExitGame_Rs:
                {
                    // Leaving the game tears down in this order: close handling, socket close,
                    // FISHSOCKETBEGIN cleared, then the main UI restarted.
                    Singleton<FishMsgHelper>.Instance.OnCloseHandle();
                    Singleton<FishMsgHelper>.Instance.NetWorkMgr.Close();
                    Singleton<FishMsgHelper>.Instance.FISHSOCKETBEGIN = false;
                    FishEnter.RestartMainUiMsg();
                }
                break;
            case (int)MsgID.MSGID_ItemNotice_Rs:
                {
                    ItemNoticeRs itemNoticeRs = PackCodec.Deserialize<ItemNoticeRs>(msgData);
                    // Only the first item whose type v1 is 1 is used: its v2 becomes the new coin
                    // total (not an increment), and the loop stops there. For items
                    // (3,5),(1,2000),(1,9), CoinCount becomes 2000. With no type-1 item, nothing
                    // changes.
                    long _gold = 0;
                    // 获取金币信息
                    for (int i = 0; i < itemNoticeRs.items.Count; i++)
                    {
                        int itemType = itemNoticeRs.items[i].v1;
                        if (itemType == 1)
                        {
                            _gold = itemNoticeRs.items[i].v2;
                            gameInfo.getInstance().UserSelf.CoinCount = _gold; 
                            // The seat display is refreshed only in game and only once desk roles
                            // are known; otherwise just the stored total changes.
                            if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                            {
                                if (gameInfo.getInstance().PlayerInfo.RoleInfos != null)
                                {
                                    gameInfo.getInstance().GameScene.updateUserInfo((byte)gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole.pos, gameConfig.userInfoChangeType.CoinChanged, _gold);
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case (int)MsgID.MSGID_HeartRs:
                {
                    // Heartbeat replies carry no payload, so only the receive time and the net
                    // state are updated.
                    Singleton<FishMsgHelper>.Instance.UpdateReciveHeartTime();
                    Singleton<NetStateHandle>.Instance.handleNet(3);
                }
                break;
            case (int)MsgID.MSGID_EnterDesk_Rs:
                {
                    // Desk roles are stored before anything else so that handleSelfEnterDesk and
                    // later handlers find them. The bullet id records are cleared so that none
                    // from an earlier desk remain.
                    DeskRoles _DeskRoles = PackCodec.Deserialize<DeskRoles>(msgData);
                    gameInfo.getInstance().PlayerInfo.RoleInfos = _DeskRoles;
                    Singleton<BulletIDHelper>.Instance.Clear();
                    // When already in game with a live scene, the scene is flagged and refreshed
                    // in place. Otherwise the role data is applied, the FishGame scene is loaded
                    // and the main UI is closed.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame && gameInfo.getInstance().GameScene != null)
                    {
                        //游戏里面
                        gameInfo.getInstance().GameScene.SendIntoDeskTag = true;
                        gameInfo.getInstance().handleSelfEnterDesk(_DeskRoles);
                    }
                    else
                    {
                        gameInfo.getInstance().handleSelfEnterDesk(_DeskRoles);
                        gameInfo.getInstance().PlayerInfo.RoleInfos = _DeskRoles;
                        SceneMgr.Instance.EnterToGameSceneByName("FishGame");
                        FishEnter.CloseMainUI();
                    }
                }
                break;
            case (int)MsgID.iMSGID_SomeEnterDesk_Rs:
                {
                    DeskRole _DeskRole = PackCodec.Deserialize<DeskRole>(msgData);
                    // Another player's arrival is applied only once a game scene exists; before
                    // that it is dropped.
                    if (gameInfo.getInstance().GameScene != null)
                    {
                        gameInfo.getInstance().handleSomeoneEnterDesk(_DeskRole);
                    }
                }
                break;
            case (int)MsgID.MSGID_QuitDesk_Rs:
                {
                    // The payload is a string list with desk id first and player id second. Fewer
                    // than two entries throw on indexing, and non-numeric text makes int.Parse
                    // throw.
                    StrList _StrList = PackCodec.Deserialize<StrList>(msgData);
                    string strDeskID = _StrList.strs[0];
                    string strPlayerID = _StrList.strs[1];
                    if (!string.IsNullOrEmpty(strDeskID) && !string.IsNullOrEmpty(strPlayerID))
                    {
                        int _intDeskID = int.Parse(strDeskID);
                        int _intPlayerID = int.Parse(strPlayerID);
                        // When the first entry equals this client's own seat pos, the method
                        // returns, so the own seat is never removed through handleSomeoneQuit.
                        if (gameInfo.getInstance().PlayerInfo.RoleInfos != null && gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole.pos == _intDeskID)
                        {
                            return;
                        }
                        if (gameInfo.getInstance().GameScene != null)
                        {
                            gameInfo.getInstance().GameScene.handleSomeoneQuit((byte)_intDeskID, _intPlayerID);
                        }
                    }
                }
                break;
            //生成游动鱼
            case (int)MsgID.MSGID_OutFish_Rs:
                {
                    // Ordinary spawns are handled only in game and outside the Tide model;
                    // otherwise the payload is not even decoded.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame && gameInfo.getInstance().CurrentModel != gameConfig.GameModel.Tide)
                    {
                        OutFishRs _OutFishRs = PackCodec.Deserialize<OutFishRs>(msgData);
                        // Ids outside 0 to 26 are only logged; the fish is still handed to
                        // fishManager.
                        if (_OutFishRs.fishId < 0 || _OutFishRs.fishId > 26)
                            Debug.Log("新鱼id错误：" + _OutFishRs.fishId);
                        MonoSingleton<fishManager>.Instance.handleNewFish(_OutFishRs);
                    }
                }
                break;
            case (int)MsgID.MSGID_ShootFish_Rs:
                {
                    ShootFishRs _ShootFishRs = PackCodec.Deserialize<ShootFishRs>(msgData);
                    // The bullet's record is removed using the gold value from the reply. Red task
                    // progress below runs only in room type 2.
                    Singleton<BulletIDHelper>.Instance.RemoveInfo(_ShootFishRs.paodanId, _ShootFishRs.gold);
                    if (gameInfo.getInstance().UserGameInfo.roomType == 2)
                    {
                        // The index read before the point update is the baseline. The finish index
                        // is recomputed after the point changes, and only a larger value is stored
                        // and announced. With current 1 and finish 3, the index becomes 3; with
                        // finish 1 or 0, nothing changes, so the index never moves backward here.
                        int currentIndex = gameInfo.getInstance().currentRedTaskIndex;
                        gameInfo.getInstance().UserSelf.redTaskPoint = _ShootFishRs.point;
                        MonoSingleton<gameScene>.Instance.OnRedTaskPointChange();

                        int finsihIndex = RedTaskHelper.GetRedTaskFinishIdx();
                        if (finsihIndex > currentIndex)
                        {
                            gameInfo.getInstance().currentRedTaskIndex = finsihIndex;
                            MonoSingleton<gameScene>.Instance.OnRedTaskFinishIndexChange(finsihIndex);
                        }
                    }
                }
                break;
            case (int)MsgID.MSGID_SynShootFish_Rs:
                {
                    SynShootFishRs _SynShootFishRs = PackCodec.Deserialize<SynShootFishRs>(msgData);
                    // A synced shot updates the coin and gun value of seat posNo before
                    // bulletManager draws it. Outside the game, the shot is decoded and then
                    // dropped.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        gameInfo.getInstance().GameScene.updateUserInfo((byte)_SynShootFishRs.posNo, gameConfig.userInfoChangeType.CoinChanged, _SynShootFishRs.gold);
                        gameInfo.getInstance().GameScene.updateUserInfo((byte)_SynShootFishRs.posNo, gameConfig.userInfoChangeType.GunValueChanged, _SynShootFishRs.paoVal);
                        MonoSingleton<bulletManager>.Instance.handleSomeoneFire(_SynShootFishRs);
                    }
                }
                break;
            case (int)MsgID.MSGID_DeadFish_Rs:
                {
                    DeadFishRs _DeadFishRs = PackCodec.Deserialize<DeadFishRs>(msgData);
                    // Kill results need both the desk roles and the own DeskRole; without them the
                    // message is dropped after decoding.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        if (gameInfo.getInstance().PlayerInfo.RoleInfos != null)
                        {
                            DeskRole deskRole = gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole;
                            if (deskRole != null)
                            {
                                // The owner check decides the path. For the own seat, CoinCount is
                                // set to the reply's gold and true goes to the animation and fish
                                // managers. For another seat, only that seat's coin display
                                // changes and false is passed. handleBingo runs in both paths.
                                if (deskRole.pos == _DeadFishRs.posNo)
                                {
                                    gameInfo.getInstance().UserSelf.CoinCount = _DeadFishRs.gold;
                                    gameInfo.getInstance().handleBingo(_DeadFishRs);
                                    animationManager.getInstance().handleFishDead(_DeadFishRs, true);
                                    MonoSingleton<fishManager>.Instance.handleFishDead(_DeadFishRs, true);
                                }
                                else
                                {
                                    gameInfo.getInstance().GameScene.updateUserInfo((byte)_DeadFishRs.posNo, gameConfig.userInfoChangeType.CoinChanged, _DeadFishRs.gold);
                                    gameInfo.getInstance().handleBingo(_DeadFishRs);
                                    animationManager.getInstance().handleFishDead(_DeadFishRs, false);
                                    MonoSingleton<fishManager>.Instance.handleFishDead(_DeadFishRs, false);
                                }
                            }
                        }
                    }
                }
                break;
            case (int)MsgID.MSGID_FishNotice_Rs:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        FishNoticeRs _FishNoticeRs = PackCodec.Deserialize<FishNoticeRs>(msgData);
                        // id selects the tide phase: 0 plays the incoming animation, 1 starts the
                        // tide with tideId (cast to byte) and newFishStartId, and 2 ends it. Any
                        // other id is ignored.
                        if (_FishNoticeRs.id == 0)
                        {
                            MonoSingleton<tideFishManager>.Instance.handleTideComingAni();
                        }
                        else if (_FishNoticeRs.id == 1)
                        {
                            MonoSingleton<tideFishManager>.Instance.handleTideStart((byte)_FishNoticeRs.tideId, _FishNoticeRs.newFishStartId);
                        }
                        else if (_FishNoticeRs.id == 2)
                        {
                            MonoSingleton<tideFishManager>.Instance.handleTideEnd();
                        }
                    }
                }
                break;
            case (int)MsgID.MSGID_LockFish_Rs:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        LockFish _LockFish = PackCodec.Deserialize<LockFish>(msgData);
                        // The bullet and fish managers both get the same seat, fish id and type,
                        // with bullets first.
                        MonoSingleton<bulletManager>.Instance.handleLockFish(_LockFish.pos, _LockFish.fishId, _LockFish.type);
                        MonoSingleton<fishManager>.Instance.hanleLockFish(_LockFish.pos, _LockFish.fishId, _LockFish.type);
                    }
                }
                break;
            case (int)MsgID.MSGID_SwitchWeapon_Rs:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        SwitchWeaponRs _SwitchWeaponRs = PackCodec.Deserialize<SwitchWeaponRs>(msgData);
                        // A switch by this client's own seat (DeskIndex) is not reapplied; only
                        // other seats' batteries change.
                        if (_SwitchWeaponRs.pos != gameInfo.getInstance().UserGameInfo.DeskIndex)
                        {
                            MonoSingleton<bulletManager>.Instance.setBattery(_SwitchWeaponRs.pos, _SwitchWeaponRs.weapon);
                        }
                    }
                }
                break;
            case (int)MsgID.MSGID_FishRewardRs:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        FishRewardResult _FishRewardResult = PackCodec.Deserialize<FishRewardResult>(msgData);
                        // A result of 0 shows a failure tip and returns without touching coins or
                        // red task state.
                        if (_FishRewardResult.result == 0)
                        {
                            TipDialogUI.Instance.ShowTip("领取失败");
                            return;
                        }
                        gameInfo.getInstance().UserSelf.CoinCount = _FishRewardResult.gold;
                        if (gameInfo.getInstance().PlayerInfo.RoleInfos != null)
                        {
                            gameInfo.getInstance().GameScene.updateUserInfo((byte)gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole.pos, gameConfig.userInfoChangeType.CoinChanged, _FishRewardResult.gold);
                        }
                        // 获取红包成功后，将红包积分清零 
                        gameInfo.getInstance().UserSelf.redTaskPoint = 0;
                        // -1 sits below any finished index of 0 or more, so after a claim the next
                        // ShootFish comparison can advance the index again from the start.
                        gameInfo.getInstance().currentRedTaskIndex = -1;
                        MonoSingleton<gameScene>.Instance.OnRedTaskPointChange();
                        FishUtil.OpenGetRewardPanel(_FishRewardResult.taskReward);
                    }
                }
                break;
            case (int)MsgID.MSGID_JipaiqiRs:
                {
                    // Prop use is handled whether or not the game is running, and a result of 0
                    // shows a failure tip and returns. On success, the coins, the stored prop
                    // count and the bomb item display all take their values from the reply.
                    FishUsePropResult _FishUsePropResult = PackCodec.Deserialize<FishUsePropResult>(msgData);
                    if (_FishUsePropResult.result == 0)
                    {
                        TipDialogUI.Instance.ShowTip("使用失败");
                        return;
                    }
                    gameInfo.getInstance().UserSelf.CoinCount = _FishUsePropResult.gold;
                    if (gameInfo.getInstance().PlayerInfo.RoleInfos != null)
                    {
                        gameInfo.getInstance().GameScene.updateUserInfo((byte)gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole.pos, gameConfig.userInfoChangeType.CoinChanged, _FishUsePropResult.gold);
                    }
                    gameInfo.getInstance().UserSelf.SetPropItemCount(_FishUsePropResult.propId, _FishUsePropResult.residueNum);
                    MonoSingleton<BombInfo>.Instance.UpdateBombItemInfo(_FishUsePropResult.propId, _FishUsePropResult.residueNum);
                    FishUtil.OpenGetRewardPanel(_FishUsePropResult.taskReward);
                }
                break;
            case (int)MsgID.MSGID_QueryRechargeList_Rs:
                // Pay replies are applied only in game. The recharge list is stored before onShow
                // so the panel opens with it. The VIP list is only stored, and pay and query
                // results go to Panel_Pay callbacks.
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    ChargeList _chargeInfo = PackCodec.Deserialize<ChargeList>(msgData);
                    Panel_Pay.Instance.ChargeListInfo = _chargeInfo;
                    Panel_Pay.Instance.onShow();
                }
                break;
            case (int)MsgID.MSGID_QueryVipRechargeList_Rs:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    RepStrReaptStr _vipChargeInfo = PackCodec.Deserialize<RepStrReaptStr>(msgData);
                    Panel_Pay.Instance.VipRechargeListInfo = _vipChargeInfo;
                }
                break;
            case (int)MsgID.MSGID_Pay_Rs:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    StrList _payResult = PackCodec.Deserialize<StrList>(msgData);
                    Panel_Pay.Instance.onPayCallback(_payResult);
                }
                break;
            case (int)MsgID.MSGID_QueryPayResult_Rs:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    StrList _queryResult = PackCodec.Deserialize<StrList>(msgData);
                    Panel_Pay.Instance.onQueryCallback(_queryResult);
                }
                break;
            // Unknown ids fall through and are ignored.
            default:
                break;
        }//switch
    }//func
}
