/*
 * Drives the fish scene's UI panels the way a player would and checks what they show, store and
 * send. The constructor calls FishScene.Enter, and xUnit builds a new instance for every test, so
 * each test starts from a freshly entered table. Click, Frames, Log, Msg, Sent and ClearSent come
 * from FishScene through the static import. Panels are singletons that live across tests, so tests
 * that change shared values put them back: the month-card expiry, a PlayerPrefs key and the game
 * state. The payment-address test also cancels the onPayQuery poll that its reply leaves
 * scheduled.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using LuaFramework;
using protos.Common;
using UnityEngine;
using Xunit;
using static FishScene;

public class PanelTests
{
    public PanelTests() { Enter(); }

    /// <summary>
    /// Reads the UILabel text at a child path; if the path no longer exists, Find returns null and
    /// the test fails with a NullReferenceException.
    /// </summary>
    static string Text(Component panel, string path) => panel.transform.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void TipDialogOkActsByTypeAndCancelCloses()
    {
        TipDialogUI.Instance.ShowTip("hello");
        Assert.Equal("hello", Text(TipDialogUI.Instance, "Label"));
        // The plain ShowTip hides cancel, so ok is the only button, and all it does is close the
        // dialog.
        Assert.False(TipDialogUI.Instance.transform.Find("cancel").gameObject.activeSelf);
        Click(TipDialogUI.Instance, "ok");
        Assert.False(TipDialogUI.Instance.isActive);
        // For a lost connection, ok does more than close: it brings up the loading overlay, which
        // is then closed so it does not carry into the next step.
        TipDialogUI.Instance.ShowTips(Defines.Def_Tip_Type.TipType_LoseConnection, "lost");
        Click(TipDialogUI.Instance, "ok");
        Assert.True(LoadingUI.Instance.IsLoading);
        LoadingUI.Instance.CloseLoading();
        bool called = false;
        // The reward form shows cancel as well. Cancel closes the dialog without running the
        // callback and only ok runs it, which is why the same tip is shown twice.
        TipDialogUI.Instance.ShowTips(Defines.Def_Tip_Type.TipType_Hall_Reward, "reward", false, true, () => called = true);
        Assert.True(TipDialogUI.Instance.transform.Find("cancel").gameObject.activeSelf);
        Click(TipDialogUI.Instance, "cancel");
        Assert.False(TipDialogUI.Instance.isActive);
        Assert.False(called);
        TipDialogUI.Instance.ShowTips(Defines.Def_Tip_Type.TipType_Hall_Reward, "reward", false, true, () => called = true);
        Click(TipDialogUI.Instance, "ok");
        Assert.True(called);
    }

    [Fact]
    public void LoadingClosesOnlyForItsOwnTypeOrForceAndAfterItsDelay()
    {
        // A Force loading ignores a Common close and ends only when it is closed with its own
        // type.
        LoadingUI.Instance.ShowLoading(0f, LoadingTypeE.em_Type_Force);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        Assert.True(LoadingUI.Instance.IsLoading);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        Assert.False(LoadingUI.Instance.IsLoading);
        // The 1-second delay is checked from both sides: after 20 frames the overlay is still
        // showing, and after 15 more (35 in all) it has closed.
        LoadingUI.Instance.ShowLoading(1f, LoadingTypeE.em_Type_Common);
        Frames(20);
        Assert.True(LoadingUI.Instance.IsLoading);
        Frames(15);
        Assert.False(LoadingUI.Instance.IsLoading);
    }

    [Fact]
    public void InstructDialogFillsEachTabFromTheInstructTable()
    {
        // The help dialog opens on the fish tab, where the first template row fills Item1 and
        // Item2 and hides Item4. Switching to the prop tab refills that same row object, hiding
        // Item3 and changing the icon sprite.
        Click("Sprite_Help");
        InstructDialogUI help = InstructDialogUI.Instance;
        Assert.True(help.gameObject.activeSelf);
        Transform row = help.transform.Find("Scroll View/Panel/Template1");
        Assert.Equal("小黄鱼 X2倍", Text(row, "Item1/Label_Name"));
        Assert.Equal("fish_15", row.Find("Item2/Sprite_Icon").GetComponent<UISprite>().spriteName);
        Assert.False(row.Find("Item4").gameObject.activeSelf);
        Click(help, "Sprite_Tabs/Sprite_Prop");
        Assert.False(row.Find("Item3").gameObject.activeSelf);
        Assert.Equal("propIcon3", row.Find("Item2/Sprite_Icon").GetComponent<UISprite>().spriteName);
        Click(help, "close");
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void FloatTipHidesWhenItsFadeEnds()
    {
        PanelFloatTip.Instance.onShow("tip");
        Assert.Equal("tip", Text(PanelFloatTip.Instance, "GoTip/TxtMsg"));
        // The tip is still up after 60 frames and hidden after 90, so its fade ends somewhere
        // between the two.
        Frames(60);
        Assert.True(PanelFloatTip.Instance.gameObject.activeSelf);
        Frames(30);
        Assert.False(PanelFloatTip.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void BackInAPacketRoomOffersTheMonthCardByItsExpiry()
    {
        // An expiry of 0 makes the back button open PanelTipExit; its VIP button tries the
        // fishMonth payment and closes the panel.
        Info.UserSelf.monthCardExpiredTime = 0;
        Click("Sprite_backBt");
        Assert.True(PanelTipExit.Instance.gameObject.activeSelf);
        Assert.Contains("Billing.Pay fishMonth: unpaid", Log(() => Click(PanelTipExit.Instance, "GoVip/BtnVip")));
        Assert.False(PanelTipExit.Instance.gameObject.activeSelf);
        // An expiry 86400 s (one day) ahead opens PanelTipExitVip instead, showing the renewal
        // message with TxtMsg1 hidden and the renewal sprite on BtnBuy2; BtnBuy1 tries the fish6
        // payment.
        Info.UserSelf.monthCardExpiredTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
        Click("Sprite_backBt");
        PanelTipExitVip vip = PanelTipExitVip.Instance;
        Assert.True(vip.gameObject.activeSelf);
        Assert.StartsWith("船长只需要再发射", Text(vip, "TxtMsg"));
        Assert.False(vip.transform.Find("TxtMsg1").gameObject.activeSelf);
        Assert.Equal("30yuanxufei", vip.transform.Find("BtnBuy2").GetComponent<UIButton>().normalSprite);
        Assert.Contains("Billing.Pay fish6: unpaid", Log(() => Click(vip, "BtnBuy1")));
        Click(vip, "BtnClose");
        Assert.False(vip.gameObject.activeSelf);
        // Clears the month card again so later tests start without one.
        Info.UserSelf.monthCardExpiredTime = 0;
    }

    [Fact]
    public void RedRuleToggleStoresTheDontShowAgainChoice()
    {
        // Starting from 0 makes the toggle open unticked; each click flips it and writes 1 or 0
        // under the same key.
        PlayerPrefs.SetInt("auto_fish_redtask_tip", 0);
        Click("TaskRedPackge/BtnRule");
        Panel_RedRule rule = Panel_RedRule.Instance;
        Assert.False(rule.transform.Find("TGAgree").GetComponent<UIToggle>().value);
        Click(rule, "TGAgree");
        Assert.Equal(1, PlayerPrefs.GetInt("auto_fish_redtask_tip", 0));
        Click(rule, "TGAgree");
        Assert.Equal(0, PlayerPrefs.GetInt("auto_fish_redtask_tip", 0));
        Click(rule, "BtnClose");
        Assert.False(rule.gameObject.activeSelf);
        PlayerPrefs.SetInt("auto_fish_redtask_tip", 1);
    }

    [Fact]
    public void RedTaskTipIgnoresTapsForItsFirstSecond()
    {
        TipRedTask.Instance.ShowTip("task");
        Click(TipRedTask.Instance, "Sprite_Collider");
        Assert.True(TipRedTask.Instance.gameObject.activeSelf);
        // The wait is real time, not frames: the first tap falls inside the one-second guard and
        // is ignored, and after 1050 ms of sleep a tap closes the tip.
        System.Threading.Thread.Sleep(1050);
        Click(TipRedTask.Instance, "Sprite_Collider");
        Assert.False(TipRedTask.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void MailRedPointShowsOnlyInTheMiddleUi()
    {
        // The mail model is built by hand as a parent with an inactive child named
        // Sprite_RedPoint, and that child's active state is what the red-point update sets.
        GameObject mail = new GameObject("mail");
        GameObject dot = new GameObject("Sprite_RedPoint");
        dot.transform.parent = mail.transform;
        dot.SetActive(false);
        RedPointMgr red = Singleton<RedPointMgr>.Instance;
        red.RegisterModel(emRedPointModel.em_RED_POINT_MAIL, mail);
        // In the state the entered table leaves, the update keeps the dot hidden. The same update
        // under OnMiddleUI shows it, and the state goes back to OnGame before the check.
        red.updateRedPoint(emRedPointModel.em_RED_POINT_MAIL, true);
        Assert.False(dot.activeSelf);
        Info.CurrentState = gameConfig.GameState.OnMiddleUI;
        red.updateRedPoint(emRedPointModel.em_RED_POINT_MAIL, true);
        Info.CurrentState = gameConfig.GameState.OnGame;
        Assert.True(dot.activeSelf);
        UnityEngine.Object.Destroy(mail);
    }

    [Fact]
    public void PayListsTheOffersAndAnAmountOpensThePaymentPageThenPollsUntilPaid()
    {
        // The pay requests go to the address FishMsgSendMgr took when it was made; the stand-in answers there.
        string url = (string)typeof(FishMsgSendMgr).GetField("m_strHttpUrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Singleton<FishMsgSendMgr>.Instance);
        // GameServerStandIn listens on the port taken from that address, so the panel's HTTP
        // requests reach it.
        GameServerStandIn.Start(new Uri(url).Port);
            Click("Sprite_Help/Sprite_Pay");
            Panel_Pay pay = Panel_Pay.Instance;
            // The offer list comes back over HTTP, so frames are stepped with short sleeps, up to
            // 200 times, until the panel is active.
            for (int i = 0; i < 200 && !pay.gameObject.activeSelf; i++) { Frames(1); System.Threading.Thread.Sleep(5); }
            Assert.True(pay.gameObject.activeSelf);
            Transform page = pay.transform.Find("Sprite_MainBg/Pay_Noramal/Scroll View/Panel/Template1");
            Assert.Equal("100.00", Text(page, "Sprite_bt3/Num"));
            Assert.True(pay.transform.Find("Sprite_MainBg/obj_Channel/Sprite_1").gameObject.activeSelf);
            UIInput amount = pay.transform.Find("Sprite_MainBg/Pay_Noramal/TopBg/Input").GetComponent<UIInput>();
            // An amount of 5 is below the minimum, so the recharge button shows a tip instead of
            // starting a payment.
            amount.value = "5";
            Click(pay, "Sprite_MainBg/Pay_Noramal/TopBg/Sprite_RechargeBt");
            Assert.Equal("最低充值金额为10元", Text(TipDialogUI.Instance, "Label"));
            Click(TipDialogUI.Instance, "ok");
            pay.onShow();
            Click(page, "Sprite_bt3");
            UniWebView web = null;
            // Polls until the web view holds a file: URL, then reads that local page from disk to
            // check its text.
            for (int i = 0; i < 200 && !((web = GameObject.Find("webview")?.GetComponent<UniWebView>())?.Url ?? "").StartsWith("file:"); i++) { Frames(1); System.Threading.Thread.Sleep(5); }
            Assert.Contains("Payment is not available", File.ReadAllText(new Uri(web.Url).LocalPath));
            long coins = Info.UserSelf.CoinCount;
            // 10 * 30 + 5 = 305 frames, then 50 more with sleeps so HTTP replies can arrive. Since
            // the queries come back unpaid, the coins stay the same and onPayQuery is still
            // scheduled.
            Frames(10 * 30 + 5);
            for (int i = 0; i < 50; i++) { Frames(1); System.Threading.Thread.Sleep(5); }
            Assert.Equal(coins, Info.UserSelf.CoinCount);
            Assert.True(pay.IsInvoking("onPayQuery"));
            StrList paid = new StrList();
            // A paid reply carries the order id, "1" and the new coin total. The handler writes
            // that total (coins + 10000) to CoinCount, stops the poll, shows the success tip and
            // closes the panel.
            paid.strs.AddRange(new[] { "order1", "1", (coins + 10000).ToString() });
            Msg(MsgID.MSGID_QueryPayResult_Rs, paid);
            Assert.Equal(coins + 10000, Info.UserSelf.CoinCount);
            Assert.False(pay.IsInvoking("onPayQuery"));
            Assert.Equal("充值成功", Text(TipDialogUI.Instance, "Label"));
            Assert.False(pay.gameObject.activeSelf);
            Click(TipDialogUI.Instance, "ok");

            // A shorter list takes the pages it no longer fills away, and a longer one brings them back.
            foreach (int amounts in new[] { 24, 6, 18 })
            {
                // Pages hold six amounts each, so 24, 6 and 18 offers (10, 20, 30 and so on) give
                // 4, 1 and 3 pages under Panel.
                ChargeInfo offers = new ChargeInfo { v1 = 2, v2 = 10 };
                offers.v3.AddRange(Enumerable.Range(1, amounts).Select(a => (a * 10).ToString()));
                ChargeList list = new ChargeList();
                list.chargeInfo.Add(offers);
                Msg(MsgID.MSGID_QueryRechargeList_Rs, list);
                Assert.Equal(amounts / 6, pay.transform.Find("Sprite_MainBg/Pay_Noramal/Scroll View/Panel").childCount);
            }
            Click(pay, "Sprite_MainBg/close");
    }

    [Fact]
    public void APaymentPageByAddressOpensThatAddress()
    {
        StrList reply = new StrList();
        // With geturl in the fourth field, the second field is the page address, and the web view
        // loads it unchanged.
        reply.strs.AddRange(new[] { "order2", "http://127.0.0.1/pay?id=2", "", "geturl" });
        Msg(MsgID.MSGID_Pay_Rs, reply);
        Assert.Equal("http://127.0.0.1/pay?id=2", GameObject.Find("webview").GetComponent<UniWebView>().Url);
        // Cancels the payment poll this reply leaves scheduled, so it does not run on into later
        // tests.
        Panel_Pay.Instance.CancelInvoke("onPayQuery");
    }

    [Fact]
    public void ExitingLeavesTheDeskAndTheTableCanBeEnteredAgain()
    {
        // Empties the record of outgoing messages, so Sent finds only the ones this exit produces.
        ClearSent();
        // An expiry of 0 routes the back button to PanelTipExit, whose BtnExit sends QuitDesk with
        // the player's seat and then ExitGame.
        Info.UserSelf.monthCardExpiredTime = 0;
        Click("Sprite_backBt");
        Click(PanelTipExit.Instance, "GoVip/BtnExit");
        Assert.Equal(Seat.ToString(), Sent<StrList>(MsgID.iMSGID_QuitDesk_Rq).strs[0]);
        Sent<StrList>(MsgID.MSGID_ExitGame_Rq);
        // Exiting tears the table down: the state becomes none and both the fishPath object and
        // the game scene are gone. Enter then rebuilds the table, and a newly spawned fish is
        // tracked in fishTable again.
        Assert.Equal(gameConfig.GameState.none, Info.CurrentState);
        Assert.Null(GameObject.Find("fishPath"));
        Assert.Null(Info.GameScene);
        Enter();
        Assert.Same(UI.GetComponent<gameScene>(), Scene);
        Spawn(950, 3, 4);
        Assert.True(Fish.fishTable.ContainsKey(950));
    }
}
