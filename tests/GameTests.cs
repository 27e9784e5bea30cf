using System.Linq;
using LuaFramework;
using PathologicalGames;
using protos.FishNet;
using UnityEngine;
using Xunit;
using static FishScene;

public class GameTests
{
    public GameTests() { Enter(); }

    [Fact]
    public void EnteringSeatTwoLaysTheTableOutFlipped()
    {
        Assert.Equal(gameConfig.GameState.OnGame, Info.CurrentState);
        Assert.True(fishObject.isReverse);
        Assert.Same(UI.Find("area0").gameObject, Scene.areas[Seat].area);
        Assert.Same(UI.Find("area2").gameObject, Scene.areas[0].area);
        Assert.Equal("100000", Scene.mArea.coinCount.text);
        Assert.True(GameObject.Find("Main Camera").transform.up.z < -0.9f);
        Assert.Same(UI.Find("area0/muzzle"), MonoSingleton<bulletManager>.Instance.Muzzles[Seat]);
        Assert.NotNull(UI.Find("area0/muzzle/battery"));
    }

    [Fact]
    public void SomeoneJoinsAndQuits()
    {
        Msg(MsgID.iMSGID_SomeEnterDesk_Rs, Role(0, 20002, 5000));
        Assert.True(Scene.areas[0].area.activeSelf);
        Assert.Equal("5000", Scene.areas[0].coinCount.text);
        Assert.False(UI.Find("waitJoin/waitJoin2").gameObject.activeSelf);
        protos.Common.StrList quit = new protos.Common.StrList();
        quit.strs.AddRange(new[] { "0", "20003" });
        Msg(MsgID.MSGID_QuitDesk_Rs, quit);
        Assert.True(Scene.areas[0].area.activeSelf);
        quit.strs[1] = "20002";
        Msg(MsgID.MSGID_QuitDesk_Rs, quit);
        Assert.False(Scene.areas[0].area.activeSelf);
        Assert.True(UI.Find("waitJoin/waitJoin2").gameObject.activeSelf);
    }
}
