/*
 * Drives the fish game through whole scenarios. Each test starts from the table that Enter sets
 * up. It feeds server messages in with Msg, presses the UI with Click and Tap, and advances play
 * with Frames. It then reads back the requests returned by Sent and the visible state of areas,
 * pools and fish. The statically imported FishScene members supply the shared scene, the player's
 * Seat and these helpers, so all tests work on the same objects. Many tests call ClearFish or
 * ClearSent first to drop fish or sent requests left by earlier steps.
 */
using System.Linq;
using LuaFramework;
using PathologicalGames;
using protos.Common;
using protos.FishNet;
using UnityEngine;
using Xunit;
using static FishScene;

public class GameTests
{
    /// <summary>
    /// xUnit creates a new GameTests instance for every test, so Enter runs before each one. The
    /// table it enters is what EnteringSeatTwoLaysTheTableOutFlipped checks.
    /// </summary>
    public GameTests() { Enter(); }

    [Fact]
    public void EnteringSeatTwoLaysTheTableOutFlipped()
    {
        Assert.Equal(gameConfig.GameState.OnGame, Info.CurrentState);
        // From seat two the table is drawn the other way up. Fish are reversed, the player's own
        // area is the on-screen area0, and seat 0's area is area2.
        Assert.True(fishObject.isReverse);
        Assert.Same(UI.Find("area0").gameObject, Scene.areas[Seat].area);
        Assert.Same(UI.Find("area2").gameObject, Scene.areas[0].area);
        Assert.Equal(Info.UserSelf.CoinCount.ToString(), Scene.mArea.coinCount.text);
        // An up vector whose z is below -0.9 points almost straight down the negative z axis, so
        // the camera is turned round to match the flipped layout.
        Assert.True(GameObject.Find("Main Camera").transform.up.z < -0.9f);
        // The bullet manager's muzzle for the local seat must be the one under area0, with its
        // battery child, so shots leave from the player's own area.
        Assert.Same(UI.Find("area0/muzzle"), MonoSingleton<bulletManager>.Instance.Muzzles[Seat]);
        Assert.NotNull(UI.Find("area0/muzzle/battery"));
    }

    [Fact]
    public void SomeoneJoinsAndQuits()
    {
        // Seat 0, user 20002, 5000 coins. The vip level set next must appear as the level label
        // "VIP:3".
        DeskRole joining = Role(0, 20002, 5000);
        joining.vip = 3;
        Msg(MsgID.iMSGID_SomeEnterDesk_Rs, joining);
        Assert.True(Scene.areas[0].area.activeSelf);
        Assert.Equal("5000", Scene.areas[0].coinCount.text);
        Assert.Equal("VIP:3", Scene.areas[0].level.text);
        Assert.Equal(Info.UserGameInfo.MaxGunValue, Global.Instance.MAXPAOVALUE);   // the gun-value cap stays our own
        // With another player seated, the second waiting prompt is hidden.
        Assert.False(UI.Find("waitJoin/waitJoin2").gameObject.activeSelf);
        // A quit carries the seat and the user id as strings. Seat 0 with id 20003, which is not
        // the seated player, leaves the area shown.
        protos.Common.StrList quit = new protos.Common.StrList();
        quit.strs.AddRange(new[] { "0", "20003" });
        Msg(MsgID.MSGID_QuitDesk_Rs, quit);
        Assert.True(Scene.areas[0].area.activeSelf);
        // Naming the seated user 20002 empties seat 0, which hides its area and brings the waiting
        // prompt back.
        quit.strs[1] = "20002";
        Msg(MsgID.MSGID_QuitDesk_Rs, quit);
        Assert.False(Scene.areas[0].area.activeSelf);
        Assert.True(UI.Find("waitJoin/waitJoin2").gameObject.activeSelf);
    }

    [Fact]
    public void OutFishSpawnsAFishThatSwimsItsPathAndLeavesAtTheEnd()
    {
        Spawn(101, 3, 4);
        fishObject fish = Fish.fishTable[101];
        // The start position is taken after two frames, once the fish is on its path. Thirty more
        // frames must then move it more than 5 units.
        Frames(2);
        Vector3 start = fish.transform.position;
        Frames(30);
        Assert.True(Vector3.Distance(start, fish.transform.position) > 5);
        Assert.NotEqual(0f, fish.transform.eulerAngles.z);           // tilted from its heading, unless the angle fix is off
        // Turning ANGLEFIX off must bring the z rotation back to zero within one frame.
        fish.ANGLEFIX = false;
        Frames(1);
        Assert.Equal(0f, fish.transform.eulerAngles.z);
        // 400 more frames carry the fish past the end of its path. It must then be gone from
        // fishTable and its object must be inactive.
        Frames(400);
        Assert.False(Fish.fishTable.ContainsKey(101));
        Assert.False(fish.gameObject.activeSelf);
    }

    [Fact]
    public void GroupAndChainFishSpawnTogether()
    {
        // A group with num 3 starting at id 200 fills ids 200, 201 and 202, and none of them shows
        // the "similar" child.
        Msg(MsgID.MSGID_OutFish_Rs, new OutFishRs { id = 200, type = (int)Defines.em_Fish_Type.em_Type_Group, fishId = 0, num = 3, ratio = 2, line = 1 });
        Assert.All(new[] { 200, 201, 202 }, id => Assert.False(Fish.fishTable[id].transform.Find("similar").gameObject.activeSelf));
        Frames(2);
        // Two frames later the third member's tween is paused.
        Assert.True(Fish.fishTable[202].Hm.tween.isPaused);
        // A TSLH chain with num 1 still fills three consecutive ids from 300. Each shows the
        // "chain" child, and the last one records the first id, 300, as its GroupId.
        Msg(MsgID.MSGID_OutFish_Rs, new OutFishRs { id = 300, type = (int)Defines.em_Fish_Type.em_Type_TSLH, fishId = 5, num = 1, ratio = 12, line = 10 });
        Assert.All(new[] { 300, 301, 302 }, id => Assert.True(Fish.fishTable[id].transform.Find("chain").gameObject.activeSelf));
        Assert.Equal(300, Fish.fishTable[302].GroupId);
    }

    [Fact]
    public void FiringSpendsCoinsSendsShootFishAndTheBulletBouncesOffTheEdges()
    {
        // Fish are cleared so no shot can hit anything, and ten frames pass before firing.
        // ClearSent then leaves only this test's requests to read.
        ClearFish();
        Frames(10);
        ClearSent();
        long coins = Info.UserSelf.CoinCount;
        // A tap at screen point (1200, 600) fires one shot. Coins drop by 100 at once, and the
        // ShootFishRq carries paoVal 100.
        UICamera.currentTouch.pos = new Vector2(1200, 600);
        Tap();
        Assert.Equal(coins - 100, Info.UserSelf.CoinCount);
        ShootFishRq shot = Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq);
        Assert.Equal(100, shot.paoVal);
        // The newest pooled bullet is the one just fired. For 90 frames it must stay within x ±90
        // and z ±60, so it bounces at the edges instead of leaving.
        Transform bullet = Pool("bulletPool").Last();
        for (int i = 0; i < 90; i++)
        {
            Frames(1);
            Assert.InRange(bullet.position.x, -90f, 90f);
            Assert.InRange(bullet.position.z, -60f, 60f);
        }
        // The server's answer names the shot's paodanId and gives the gold already charged. The
        // count stays at coins - 100, so the shot is not charged twice.
        Msg(MsgID.MSGID_ShootFish_Rs, new ShootFishRs { paodanId = shot.paodan[0].paodanId, gold = coins - 100 });
        Assert.Equal(coins - 100, Info.UserSelf.CoinCount);
        // Pressing and dragging towards (200, 600) must turn the muzzle to a z angle strictly
        // between 0 and 90 degrees.
        Bullets.pressBackCollider();
        UICamera.currentTouch.pos = new Vector2(200, 600);
        Bullets.dragBackCollider(null, Vector2.zero);
        Assert.True(Bullets.Muzzles[Seat].localEulerAngles.z > 0 && Bullets.Muzzles[Seat].localEulerAngles.z < 90);
        // Holding for 31 frames before release fires again and again. With the tap's 100 already
        // spent, a total of at least 400 means the hold fired at least three shots.
        Frames(31);
        Bullets.releaseBackCollider();
        Assert.True(Info.UserSelf.CoinCount <= coins - 400);
        // After release nothing more is fired, so 15 further frames leave the count unchanged.
        long held = Info.UserSelf.CoinCount;
        Frames(15);
        Assert.Equal(held, Info.UserSelf.CoinCount);
    }

    [Fact]
    public void AnotherPlayersShotTurnsTheirCannonAndFliesTheirBullet()
    {
        // Seat 0 is filled with user 20006 first, because the synced shot below is for posNo 0.
        Msg(MsgID.iMSGID_SomeEnterDesk_Rs, Role(0, 20006, 5000));
        int bullets = Pool("bulletPool").Count;
        // The synced shot must set seat 0's coin and gun labels to 4900 and 200 and add one bullet
        // to the pool.
        SynShootFishRs syn = new SynShootFishRs { posNo = 0, gold = 4900, paoVal = 200 };
        syn.paodan.Add(new PBPaoDan { fPosition = "-452500", paodanId = 1 });
        Msg(MsgID.MSGID_SynShootFish_Rs, syn);
        Assert.Equal("4900", Scene.areas[0].coinCount.text);
        Assert.Equal("200", Scene.areas[0].gunValue.text);
        // localEulerAngles reports a negative turn as its positive equivalent. The expected 360 -
        // 45.25 is therefore a 45.25 degree turn the other way, compared to one decimal place.
        Assert.Equal(360f - 45.25f, Bullets.Muzzles[0].localEulerAngles.z, 1);
        Assert.Equal(bullets + 1, Pool("bulletPool").Count);
    }

    [Fact]
    public void RunningOutOfCoinsStopsAutoFireAndOffersThePurchase()
    {
        ClearFish();
        long coins = Info.UserSelf.CoinCount;
        // With 250 coins and 100 per shot, auto fire (attribute1) can afford two shots. That
        // leaves 250 - 2 × 100 = 50 coins and adds two bullets.
        Info.UserSelf.CoinCount = 250;
        Frames(2);
        int shots = Pool("bulletPool").Count;
        Click("prop/attribute1");
        Frames(31);
        Assert.Equal(50, Info.UserSelf.CoinCount);
        Assert.Equal(shots + 2, Pool("bulletPool").Count);
        // The coins running out turns auto fire off. Bit 2 of CurrentProp is cleared, the icon
        // returns to icon-zidong, and PanelTipExitVip opens.
        Assert.Equal(0, Info.CurrentProp & 2);
        Assert.Equal("icon-zidong", UI.Find("prop/attribute1").GetComponent<UISprite>().spriteName);
        Assert.True(PanelTipExitVip.Instance.gameObject.activeSelf);
        // A manual click with only 50 coins adds no bullet.
        Bullets.clickBackCollider();
        Assert.Equal(shots + 2, Pool("bulletPool").Count);
        // The panel is closed and the coin count goes back to its value from before the test.
        Click(PanelTipExitVip.Instance, "BtnClose");
        Info.UserSelf.CoinCount = coins;
    }

    [Fact]
    public void ABulletOverAFishHitsItAndSendsHitFish()
    {
        ClearFish();
        // Fish 500 gets 120 frames to swim onto the table before the shot.
        Spawn(500, 8, 20);
        Frames(120);
        fishObject fish = Fish.fishTable[500];
        ClearSent();
        UICamera.currentTouch.pos = new Vector2(640, 600);
        Tap();
        ShootFishRq shot = Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq);
        Transform bullet = Pool("bulletPool").Last();
        int nets = Pool("particlePool").Count;
        // The bullet is moved onto the fish's x and z at height 530, so the next frame counts a
        // hit.
        bullet.position = new Vector3(fish.transform.position.x, 530, fish.transform.position.z);
        Frames(1);
        // The hit request names fish 500 and the shot's own paodanId. The bullet is then inactive
        // and one item is added to particlePool.
        HitFishRq hit = Sent<HitFishRq>(MsgID.MSGID_HitFish_Rq);
        Assert.Equal(500, hit.fishId);
        Assert.Equal(shot.paodan[0].paodanId, hit.paodanId);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(nets + 1, Pool("particlePool").Count);
    }

    [Fact]
    public void DeadFishKillsWithCoinsFlyingToTheSeatAndABingo()
    {
        ClearFish();
        Spawn(400, 17, 40);
        Frames(60);
        // The gold is the current count plus the 6000 gain for our Seat, and the handler must
        // adopt it as the new coin count.
        long gold = Info.UserSelf.CoinCount + 6000;
        DeadFishRs dead = new DeadFishRs { posNo = Seat, gold = gold, gainGold = 6000 };
        dead.deadFishIds.Add(400);
        Msg(MsgID.MSGID_DeadFish_Rs, dead);
        Assert.Equal(gold, Info.UserSelf.CoinCount);
        Assert.False(Fish.fishTable.ContainsKey(400));
        // The animation count is coinNum for kind 17, the value passed to Spawn, plus one. The
        // bingo label shows 6000 and the camera shakes.
        Assert.Equal(gameConfig.GameData.coinNum[17] + 1, Pool("animationPool").Count);
        Assert.Equal("6000", UI.Find("bingo/Label").GetComponent<UILabel>().text);
        Assert.True(CameraShake.getInstance().ShakeCamera);
        // After 150 frames every coin animation has finished, and the seat's coin label shows the
        // new gold.
        Frames(150);
        Assert.Equal(0, Pool("animationPool").Count);
        Assert.Equal(gold.ToString(), Scene.mArea.coinCount.text);
    }

    [Fact]
    public void AChainKillTakesTheWholeChainAndLeavesOtherFish()
    {
        ClearFish();
        // Plain fish 800 is the bystander that must survive both kills.
        Spawn(800, 4, 12);
        // Chain 810 fills ids 810 to 812. A death message listing all three removes them and gives
        // 3 × (coinNum[6] + 1) animations.
        Msg(MsgID.MSGID_OutFish_Rs, new OutFishRs { id = 810, type = (int)Defines.em_Fish_Type.em_Type_TSLH, fishId = 6, num = 1, ratio = 16, line = 14 });
        DeadFishRs dead = new DeadFishRs { posNo = 0, gold = 7000, gainGold = 480 };
        dead.deadFishIds.AddRange(new[] { 810, 811, 812 });
        Msg(MsgID.MSGID_DeadFish_Rs, dead);
        Assert.Equal(new[] { 800 }, Fish.fishTable.Keys.ToArray());
        Assert.Equal(3 * (gameConfig.GameData.coinNum[6] + 1), Pool("animationPool").Count);
        // 150 frames let these animations finish, so the next count starts from an empty pool.
        Frames(150);

        // A same-kind kill takes the plain fish of its kind too, and each fish pays out once.
        Msg(MsgID.MSGID_OutFish_Rs, new OutFishRs { id = 820, type = (int)Defines.em_Fish_Type.em_Type_YWDJ, fishId = 6, num = 1, ratio = 16, line = 14 });
        // Fish 821 is a plain fish of kind 6, the same kind as the YWDJ fish 820.
        Spawn(821, 6, 12);
        dead = new DeadFishRs { posNo = 0, gold = 7000, gainGold = 320 };
        dead.deadFishIds.AddRange(new[] { 820, 821 });
        Msg(MsgID.MSGID_DeadFish_Rs, dead);
        Assert.Equal(new[] { 800 }, Fish.fishTable.Keys.ToArray());
        // Two listed ids give 2 × (coinNum[6] + 1) animations. Fish 821 is not paid a second time
        // as a member of 820's kind.
        Assert.Equal(2 * (gameConfig.GameData.coinNum[6] + 1), Pool("animationPool").Count);
        Frames(150);
    }

    [Fact]
    public void LockOnFindsAFishShowsTheLockBarAndSyncsWithTheServer()
    {
        ClearFish();
        // Fish 600 is the only fish, so the lock must choose it.
        Spawn(600, 10, 30);
        Frames(90);
        ClearSent();
        // Turning the lock on (attribute2) sends LockFish with type 0 for fish 600. It also shows
        // our lock bar and the fish's targetFrame.
        Click("prop/attribute2");
        Frames(2);
        LockFish lockFish = Sent<LockFish>(MsgID.MSGID_LockFish_Rq);
        Assert.Equal(600, lockFish.fishId);
        Assert.Equal(0, lockFish.type);
        Assert.True(Bullets.LockBars[Seat].gameObject.activeSelf);
        Assert.True(Fish.fishTable[600].transform.Find("targetFrame").gameObject.activeSelf);
        // A server LockFish for pos 1 with type 0 stores fish 600 in LockFishId[1]. The same
        // message with type 1 resets that entry to -1.
        Msg(MsgID.MSGID_LockFish_Rs, new LockFish { pos = 1, fishId = 600, type = 0 });
        Assert.Equal(600, Bullets.LockFishId[1]);
        Msg(MsgID.MSGID_LockFish_Rs, new LockFish { pos = 1, fishId = 600, type = 1 });
        Assert.Equal(-1, Bullets.LockFishId[1]);
        // Turning the lock off sends type 1 and clears our own entry and lock bar.
        Click("prop/attribute2");
        Frames(10);
        Assert.Equal(1, Sent<LockFish>(MsgID.MSGID_LockFish_Rq).type);
        Assert.Equal(-1, Bullets.LockFishId[Seat]);
        Assert.False(Bullets.LockBars[Seat].gameObject.activeSelf);

        // Of two fish with equal odds, the one that drops prop 4 is locked last, whichever comes first.
        fishObject a = new GameObject("a").AddComponent<fishObject>(), b = new GameObject("b").AddComponent<fishObject>();
        a.init(1, 10, (gameConfig.FishType)4, null, 4);
        b.init(2, 10, (gameConfig.FishType)4, null, -1);
        var byOdds = new fishManager.FishCompare();
        // Compare returns 0 for a fish against itself, 1 for the prop-4 fish against the other,
        // and -1 the other way round.
        Assert.Equal(new[] { 0, 1, -1 }, new[] { byOdds.Compare(a, a), byOdds.Compare(a, b), byOdds.Compare(b, a) });
        Object.Destroy(a.gameObject);
        Object.Destroy(b.gameObject);
    }

    [Fact]
    public void GunValueStepsThroughTheRoomTableAndWrapsAtItsEnds()
    {
        // In this room the gun values run from 100 to 10000. Stepping up from the top wraps to
        // 100, and stepping down from 100 wraps to 10000.
        Global.Instance.SetUserPaoValue(10000);
        Click("area0/addGun");
        Assert.Equal(100, Info.UserGameInfo.GunValue);
        Assert.Equal("100", Scene.mArea.gunValue.text);
        Click("area0/subGun");
        Assert.Equal(10000, Info.UserGameInfo.GunValue);
        // One step down from 10000 gives 9000.
        Click("area0/subGun");
        Assert.Equal(9000, Info.UserGameInfo.GunValue);
        // 150 is set directly. Stepping down from it lands on 10000, and stepping up from there
        // wraps to 100 again.
        Global.Instance.SetUserPaoValue(150);
        Click("area0/subGun");
        Assert.Equal(10000, Info.UserGameInfo.GunValue);
        Click("area0/addGun");
        Assert.Equal(100, Info.UserGameInfo.GunValue);
    }

    [Fact]
    public void WeaponSwitchSendsTheWeaponAndATripleShotCostsThreeTimes()
    {
        ClearFish();
        ClearSent();
        // Clicking the weapon sprite sends SwitchWeapon with value 4 and records weapon 4 for our
        // seat.
        Click("area0/Sprite_Weapon");
        Assert.Equal(4, Sent<PBInt32>(MsgID.MSGID_SwitchWeapon_Rq).value);
        Assert.Equal(4, Scene.WeaponType[Seat]);
        // After 30 frames, one click fires three bullets in a single request and costs 3 × 100 =
        // 300.
        Frames(30);
        long coins = Info.UserSelf.CoinCount;
        Bullets.clickBackCollider();
        Assert.Equal(coins - 300, Info.UserSelf.CoinCount);
        Assert.Equal(3, Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq).paodan.Count);
        // A second click switches back and sends 0.
        Click("area0/Sprite_Weapon");
        Assert.Equal(0, Sent<PBInt32>(MsgID.MSGID_SwitchWeapon_Rq).value);
        // A player at seat 1 who switches to weapon 4 gets the gunFire2 object under their
        // battery.
        Msg(MsgID.iMSGID_SomeEnterDesk_Rs, Role(1, 20005));
        Msg(MsgID.MSGID_SwitchWeapon_Rs, new SwitchWeaponRs { pos = 1, weapon = 4 });
        Assert.Equal(4, Scene.WeaponType[1]);
        Assert.NotNull(Bullets.Muzzles[1].Find("battery/gunFire2"));
    }

    [Fact]
    public void ReJoiningTheDeskTakesTheServersWeaponAndCoins()
    {
        // A shot the server never answered (its connection dropped) costs nothing at the next desk.
        ClearFish();
        // The tapped shot is sent but never answered before the new EnterDesk arrives.
        Frames(10);
        ClearSent();
        UICamera.currentTouch.pos = new Vector2(1200, 600);
        Tap();
        Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq);
        // Entering with a myDeskRole holding weapon 4 and 50000 coins must take both values from
        // the server. The three red tasks have numbers 1000, 2000 and 3000.
        DeskRoles roles = new DeskRoles { myDeskRole = Role(Seat, 10001, 50000), roomId = 2, roomType = 2 };
        roles.myDeskRole.weapon = 4;
        for (int i = 1; i <= 3; i++) roles.redTask.Add(new RedTask { id = i, name = "RedTask" + i, number = i * 1000 });
        Msg(MsgID.MSGID_EnterDesk_Rs, roles);
        Assert.Equal(4, Info.CurrentBatteryType);
        Assert.Equal(50000, Info.UserSelf.CoinCount);
        // The coin label is checked one frame after the count changes.
        Frames(1);
        Assert.Equal("50000", Scene.mArea.coinCount.text);
        // Entering again with a role that does not set weapon 4 puts the battery back to type 0.
        roles.myDeskRole = Role(Seat, 10001);
        Msg(MsgID.MSGID_EnterDesk_Rs, roles);
        Assert.Equal(0, Info.CurrentBatteryType);
        Frames(10);
        Tap();
        ShootFishRq shot = Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq);
        // The answer to the new shot sets the coins to its gold, 100000 minus the shot's paoVal.
        // The shot left unanswered at the previous desk is not taken off as well.
        Msg(MsgID.MSGID_ShootFish_Rs, new ShootFishRs { paodanId = shot.paodan[0].paodanId, gold = 100000 - shot.paoVal });
        Assert.Equal(100000 - shot.paoVal, Info.UserSelf.CoinCount);
    }

    [Fact]
    public void SpecialBatteryFiresByItselfAfterThirtySecondsThenNormalFireReturns()
    {
        ClearFish();
        ClearSent();
        long coins = Info.UserSelf.CoinCount;
        // Switching to special battery 21 sends 21 and hides our seat's normal area.
        Scene.ChangeSpecialBattery(21);
        Assert.Equal(21, Sent<PBInt32>(MsgID.MSGID_SwitchWeapon_Rq).value);
        Assert.False(Scene.areas[Seat].area.activeSelf);
        // After 905 frames the battery has fired on its own, with paoVal 0 and paoType 21 and no
        // coins spent.
        Frames(30 * 30 + 5);
        ShootFishRq shot = Sent<ShootFishRq>(MsgID.MSGID_ShootFish_Rq);
        Assert.Equal(0, shot.paoVal);
        Assert.Equal(21, shot.paodan[0].paoType);
        Assert.Equal(coins, Info.UserSelf.CoinCount);
        // Ending the special battery shows the area again. Ten frames later a click costs the
        // normal 100.
        Scene.DischangeSpecialBattery();
        Assert.True(Scene.areas[Seat].area.activeSelf);
        Frames(10);
        Bullets.clickBackCollider();
        Assert.Equal(coins - 100, Info.UserSelf.CoinCount);
    }

    [Fact]
    public void AutoFirePropFiresUntilTurnedOffAndATimedPropRunsOut()
    {
        ClearFish();
        Frames(5);
        long coins = Info.UserSelf.CoinCount;
        UISprite auto = UI.Find("prop/attribute1").GetComponent<UISprite>();
        // Turning auto fire on shows icon-zidong2 and spends at least 400 over 31 frames. Turning
        // it off shows icon-zidong, and the next 31 frames spend nothing.
        Click("prop/attribute1");
        Assert.Equal("icon-zidong2", auto.spriteName);
        Frames(31);
        Assert.True(Info.UserSelf.CoinCount <= coins - 400);
        Click("prop/attribute1");
        Assert.Equal("icon-zidong", auto.spriteName);
        long after = Info.UserSelf.CoinCount;
        Frames(31);
        Assert.Equal(after, Info.UserSelf.CoinCount);
        // Prop 3 shows progress3 and sets bit 8 of CurrentProp. After 905 frames both are cleared
        // with no further call.
        Scene.useProp(3);
        Assert.True(UI.Find("prop/progress3").gameObject.activeSelf);
        Assert.NotEqual(0, Info.CurrentProp & 8);
        Frames(30 * 30 + 5);
        Assert.False(UI.Find("prop/progress3").gameObject.activeSelf);
        Assert.Equal(0, Info.CurrentProp & 8);
    }

    [Fact]
    public void ATorpedoIsUsedOnConfirmOrByHoldingAndTheServersAnswerUpdatesTheStock()
    {
        BombInfo bombs = MonoSingleton<BombInfo>.Instance;
        // Item id 10 with count 2 becomes the first grid entry, item0.
        bombs.AddBombItem(10, 2);
        Transform item = bombs.transform.Find("GoContent/Grid/item0");
        Assert.Equal("2", item.Find("TxtCount").GetComponent<UILabel>().text);
        Click("prop/NodeBomb");
        Assert.True(bombs.transform.Find("GoContent").gameObject.activeSelf);
        ClearSent();
        // A short press and release brings up the confirm dialog. Pressing ok sends a FishUseProp
        // for id 10 with count 1.
        UICamera.Notify(item.gameObject, "OnPress", true);
        UICamera.Notify(item.gameObject, "OnPress", false);
        Assert.Equal("是否使用青铜鱼雷？", TipDialogUI.Instance.transform.Find("Label").GetComponent<UILabel>().text);
        Click(TipDialogUI.Instance, "ok");
        FishUseProp use = Sent<FishUseProp>(MsgID.MSGID_Jipaiqi_Rq);
        Assert.Equal(10, use.id);
        Assert.Equal(1, use.count);
        // Holding the item for 31 frames sends another id 10 request on release, with no dialog.
        UICamera.Notify(item.gameObject, "OnPress", true);
        Frames(31);
        UICamera.Notify(item.gameObject, "OnPress", false);
        Assert.Equal(10, Sent<FishUseProp>(MsgID.MSGID_Jipaiqi_Rq).id);
        // The server's answer sets the item count to residueNum 1 and the coins to 90000, and
        // shows the 3000 reward. The reward panel closes by itself within 100 frames.
        FishUsePropResult result = new FishUsePropResult { result = 1, gold = 90000, propId = 10, residueNum = 1 };
        result.taskReward.Add(new FishTaskReward { rewardType = 41, rewardNum = 3000 });
        Msg(MsgID.MSGID_JipaiqiRs, result);
        Assert.Equal("1", item.Find("TxtCount").GetComponent<UILabel>().text);
        Assert.Equal(90000, Info.UserSelf.CoinCount);
        Assert.True(BombRewardUI.Instance.gameObject.activeSelf);
        Assert.Equal("3000", BombRewardUI.Instance.transform.Find("Label_RewardCount").GetComponent<UILabel>().text);
        Frames(100);
        Assert.False(BombRewardUI.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void RedPacketPointsFillTheStagesAndAFinishedStageIsClaimed()
    {
        // Points and stage index are reset, so only the 1500 points from this ShootFishRs decide
        // the fill: the first stage full and the second half full.
        Info.UserSelf.redTaskPoint = 0;
        Info.currentRedTaskIndex = -1;
        Msg(MsgID.MSGID_ShootFish_Rs, new ShootFishRs { paodanId = 9999, gold = Info.UserSelf.CoinCount, point = 1500 });
        Assert.Equal(1f, UI.Find("TaskRedPackge/FillProgress0").GetComponent<UISprite>().fillAmount);
        Assert.Equal(0.5f, UI.Find("TaskRedPackge/FillProgress1").GetComponent<UISprite>().fillAmount);
        // Completing a stage shows the float tip and makes stage 0 the current one.
        Assert.Contains("恭喜您获得", PanelFloatTip.Instance.transform.Find("GoTip/TxtMsg").GetComponent<UILabel>().text);
        Assert.Equal(0, Info.currentRedTaskIndex);
        Click("TaskRedPackge/BtnGet");
        Assert.Equal("普通红包", PanelGetRedReward.Instance.transform.Find("GoGet/bg2/TxtName").GetComponent<UILabel>().text);
        ClearSent();
        // Claiming sends FishReward with "1" and closes the panel. The server's reply then resets
        // the points to 0, the index to -1 and the first bar to empty.
        Click(PanelGetRedReward.Instance, "GoGet/BtnGet");
        Assert.Equal("1", Sent<StrList>(MsgID.MSGID_FishReward_Rq).strs[0]);
        Assert.False(PanelGetRedReward.Instance.gameObject.activeSelf);
        FishRewardResult reward = new FishRewardResult { result = 1, gold = Info.UserSelf.CoinCount + 500 };
        reward.taskReward.Add(new FishTaskReward { rewardType = 42, rewardNum = 500 });
        Msg(MsgID.MSGID_FishRewardRs, reward);
        Assert.Equal(0, Info.UserSelf.redTaskPoint);
        Assert.Equal(-1, Info.currentRedTaskIndex);
        Assert.Equal(0f, UI.Find("TaskRedPackge/FillProgress0").GetComponent<UISprite>().fillAmount);

        var tasks = Info.redTaskInfoList.ToList();                  // shown with no red tasks: the first packet's name
        Info.redTaskInfoList.Clear();
        PanelGetRedReward.Instance.onShow(1);
        Assert.Equal("普通红包", PanelGetRedReward.Instance.transform.Find("GoGet/bg2/TxtName").GetComponent<UILabel>().text);
        // The task list is put back before closing, so later steps see it as it was.
        Info.redTaskInfoList.AddRange(tasks);
        Click(PanelGetRedReward.Instance, "BtnClose");
    }

    [Fact]
    public void ATideClearsTheSeaSpawnsItsOwnFishAndEnds()
    {
        ClearFish();
        // Fish 900 is in the sea when the tide starts.
        Spawn(900, 5, 16);
        GameObject title = GameObject.Find("tideFishManager").transform.Find("modelTitle").gameObject;
        // Notice id 0 shows the tide title. Id 1 starts tide 0, whose fish are numbered from 5000.
        Msg(MsgID.MSGID_FishNotice_Rs, new FishNoticeRs { id = 0 });
        Assert.True(title.activeSelf);
        Msg(MsgID.MSGID_FishNotice_Rs, new FishNoticeRs { id = 1, tideId = 0, newFishStartId = 5000 });
        // 62 frames in, the existing fish is sped up, with a timeScale above 1.
        Frames(2 * 30 + 2);
        Assert.True(Fish.fishTable[900].Hm.tween.timeScale > 1);
        // After 180 more frames the mode is Tide, the title is gone and fish 5000 exists. A normal
        // spawn of 901 during the tide is not added.
        Frames(5 * 30 + 30);
        Assert.Equal(gameConfig.GameModel.Tide, Info.CurrentModel);
        Assert.False(title.activeSelf);
        Assert.True(Fish.fishTable.ContainsKey(5000));
        Spawn(901, 5, 16);
        Assert.False(Fish.fishTable.ContainsKey(901));
        // Notice id 2 returns to Normal mode, and over the next 300 frames some of the tide's fish
        // leave.
        Msg(MsgID.MSGID_FishNotice_Rs, new FishNoticeRs { id = 2 });
        Assert.Equal(gameConfig.GameModel.Normal, Info.CurrentModel);
        int count = Fish.fishTable.Count;
        Frames(10 * 30);
        Assert.True(Fish.fishTable.Count < count);
    }
}
