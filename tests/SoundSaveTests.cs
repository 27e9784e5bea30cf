/*
 * Drives the game's sound, settings-file, award and scenery components and checks what they show
 * after a set number of frames. Each test starts from Enter() and uses shared singletons:
 * soundManager, the CSV tables and Info. Tests that change a volume, a table row or the scene
 * index therefore put the old value back before they return. Background music is read from the
 * soundManager's own AudioSource, and each effect from the source on its named child.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FishScene;

public class SoundSaveTests
{
    public SoundSaveTests() { Enter(); }

    static soundManager Sound => MonoSingleton<soundManager>.Instance;
    /// <summary>
    /// A null child picks the manager's own source, which the tests use for background music.
    /// </summary>
    static AudioSource Source(string child) => child == null ? Sound.GetComponent<AudioSource>() : Sound.transform.Find(child).GetComponent<AudioSource>();

    [Fact]
    public void SoundsPlayTheClipsTheMusicTableNames()
    {
        Sound.setSoundEffectVolum(1f);
        Assert.Equal("Sound/fire0", Sound.GetAudioPath(soundEffectType.Fire0));
        Frames(40);
        Sound.playNormalSound(soundEffectType.NormalButton);
        Sound.playFireSound(4);
        Sound.playkillFishSound(soundEffectType.hetun);
        Sound.playCollisionSound();
        // Each of the four calls is expected to start the source on its own child.
        foreach (string s in new[] { "UI", "fire", "killFish", "collision" }) Assert.True(Source(s).isPlaying, s);
        Frames(40);
        Assert.False(Source("UI").isPlaying);
        // At effect volume zero, playNormalSound does not start the UI source at all. The volume
        // is then set back to 1 for the later tests.
        Sound.setSoundEffectVolum(0f);
        Sound.playNormalSound(soundEffectType.NormalButton);
        Assert.False(Source("UI").isPlaying);
        Sound.setSoundEffectVolum(1f);
    }

    [Fact]
    public void AMissingSoundPathPlaysNothing()
    {
        // This table is loaded once when the module starts, so the removed row 1006, the path the
        // bingo sound needs, must be restored or later tests lose it.
        Dictionary<int, string> music = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.Dict;
        string path = music[1006];
        music.Remove(1006);
        Frames(40);
        Sound.playNormalSound(soundEffectType.BingoSound);
        Assert.False(Source("UI").isPlaying);
        music[1006] = path;
    }

    [Fact]
    public void TheBackgroundPlaylistAdvancesAndTheTurntableTakesItOver()
    {
        Sound.setBgMusicVolum(1f);
        Frames(2);
        string first = Source(null).clip.name;
        // After 35 more frames the playlist has moved to another clip, and that clip's name still
        // starts with bg.
        Frames(35);
        Assert.NotEqual(first, Source(null).clip.name);
        Assert.StartsWith("bg", Source(null).clip.name);
        // The turntable clip replaces the playlist and loops. Stopping it hands back to bg2 with
        // looping off.
        Sound.PlayTurntableSound();
        Assert.Equal("turntable", Source(null).clip.name);
        Assert.True(Source(null).loop);
        Sound.StopTurntableSound();
        Assert.Equal("bg2", Source(null).clip.name);
        Assert.False(Source(null).loop);
        // A background volume of zero disables the whole soundManager component, and setting 1
        // enables it again.
        Sound.setBgMusicVolum(0f);
        Assert.False(Sound.enabled);
        Sound.setBgMusicVolum(1f);
    }

    [Fact]
    public void AudioMngMutesMusicAndEnvironmentSounds()
    {
        GameObject go = new GameObject("audio", typeof(AudioSource));
        GameObject waves = new GameObject("waves");
        AudioMng mng = go.AddComponent<AudioMng>();
        mng.m_curBGSource = go.GetComponent<AudioSource>();
        mng.m_listEnvironmentSE.Add(waves);
        // Turning BGSE off sets the background source's volume to 0 and deactivates each listed
        // environment object. Turning it on restores volume 1 and reactivates them.
        mng.EnableBGSE = false;
        Assert.Equal(0f, mng.m_curBGSource.volume);
        Assert.False(waves.activeSelf);
        mng.EnableBGSE = true;
        Assert.Equal(1f, mng.m_curBGSource.volume);
        Assert.True(waves.activeSelf);
        Object.Destroy(go);
        Object.Destroy(waves);
    }

    [Fact]
    public void UserSettingsAreSavedToXmlAndReadBack()
    {
        string file = Application.persistentDataPath + "/localData.xml";
        // With the file deleted, loadUserSetting uses its first-run defaults (volume 0.5, chat
        // forbidden) and writes the file at once.
        File.Delete(file);
        localData data = new localData();   // a fresh start's
        data.loadUserSetting();
        Assert.True(File.Exists(file));
        Assert.Equal(0.5f, Info.SetInfo.GameVolum);
        Assert.True(Info.SetInfo.isForbidChat);
        Info.SetInfo.GameVolum = 0.8f;
        Info.SetInfo.isMute = true;
        data.saveUserSetting();
        // Clearing SetInfo forces the second load to rebuild the settings from the saved XML.
        Info.SetInfo = null;
        data.loadUserSetting();
        Assert.Equal(0.8f, Info.SetInfo.GameVolum);
        Assert.True(Info.SetInfo.isMute);
        // Loading also passes GameVolum to the soundManager as its music volume.
        Assert.Equal(0.8f, Sound.MusicVol);
        Sound.setBgMusicVolum(1f);
    }

    [Fact]
    public void TheAccountIsSavedToXmlAndItsIdUpdated()
    {
        string file = Application.persistentDataPath + "/userInfo.xml";
        File.Delete(file);
        Info.UserAccount = "acc";
        Info.UserId = 7;
        // The second save rewrites the same file, so only Id 8 remains. The account name is stored
        // under the userId element.
        Info.saveXmlFile();
        Info.UserId = 8;
        Info.saveXmlFile();
        string xml = File.ReadAllText(file);
        Assert.Contains("<userId>acc</userId>", xml);
        Assert.Contains("<Id>8</Id>", xml);
    }

    [Fact]
    public void OnlineAwardCountsDownUntilTheLastAwardAndLoginDaysAreKept()
    {
        new loginAward(1, 3, 900);
        Assert.Equal(3, Global.Instance.GLoginDays);
        Info.handleGetAward(new Defines.MinaAward { awardid = 5, type = 1, param1 = 2 });
        Assert.Equal(2, Info.OnlineAward.Level);
        // Confirming with param1 0 clears the pending award and starts timing level 1. After the
        // 1.2 s sleep the time left lies between 298 and 299.5 s, which fits a countdown of about
        // 300 s.
        Info.handleGetAwardOk(new Defines.MinaAward { type = 1, param1 = 0 });
        Assert.Null(Info.OnlineAward);
        Assert.Equal(1, Info.CurrentTimingOnlineAwardLevel);
        Thread.Sleep(1200);
        Assert.InRange(Info.LeftTimeToGetOnlineAward, 298f, 299.5f);
        // Level 4 is the last award: the time left becomes -1 and the timer thread is dropped.
        Info.handleGetAwardOk(new Defines.MinaAward { type = 1, param1 = 4 });
        Assert.Equal(-1f, Info.LeftTimeToGetOnlineAward);
        Assert.Null(Info.TimeThread);
        // A time of 5000 reads back as 4 to 5 seconds left. A coin value of -1 then marks the
        // online award as finished.
        Info.handleOnlineAward(new Defines.MsgEntityOnlineAward { coin = 300, time = 5000 });
        Assert.InRange(Info.getOnlineAwardTimeLeft(), 4, 5);
        Info.handleOnlineAward(new Defines.MsgEntityOnlineAward { coin = -1, time = 0 });
        Assert.True(Info.onlineAwardFinished);
        List<achieveAward> achieved = new List<achieveAward> { new achieveAward(1, 0, 3), new achieveAward(2, 0, 1) };
        // compareByLevel orders by the third constructor argument, so Id 2, built with 1, sorts
        // before Id 1, built with 3.
        achieved.Sort(achieveAward.compareByLevel);
        Assert.Equal(2, achieved[0].Id);
    }

    [Fact]
    public void TheBackgroundTakesTheSceneRowsMaterialsFallingBackToRowOne()
    {
        // Scene index 1 selects material row 2. Row 2 has only two materials, so the third texture
        // falls back to row 1's bg_1_3.
        Info.CurrentSceneIndex = 1;
        GameObject bg = new GameObject("bg");
        // The object stays inactive until its textures and materials exist, because component
        // start-up code only runs once the object is activated.
        bg.SetActive(false);
        for (int i = 1; i <= 3; i++) new GameObject("Texture-" + i, typeof(UITexture), typeof(UIStretch)).transform.parent = bg.transform;
        List<Material> mats = new List<Material>();
        foreach (string n in new[] { "bg_1_1", "bg_1_2", "bg_1_3", "bg_2_1", "bg_2_2" }) mats.Add(new Material(Shader.Find("Unlit")) { name = n });
        bg.AddComponent<BGEffect>().m_matBG = mats.ToArray();
        bg.SetActive(true);
        Frames(1);
        Assert.Equal("bg_2_1", bg.transform.Find("Texture-1").GetComponent<UITexture>().material.name);
        Assert.Equal("bg_2_2", bg.transform.Find("Texture-2").GetComponent<UITexture>().material.name);
        Assert.Equal("bg_1_3", bg.transform.Find("Texture-3").GetComponent<UITexture>().material.name);
        Info.CurrentSceneIndex = 0;
        Object.Destroy(bg);
    }

    [Fact]
    public void SceneryMovesBubblesRisesLightsTurnAndFramesAnimate()
    {
        GameObject water = new GameObject("water", typeof(UITexture));
        // A speed of 0.25 makes uvRect.x follow time × 0.25, wrapped into the range 0 to 1.
        water.AddComponent<BackgroundMove>().InitBackMove(0.25f, 0f);
        GameObject light = new GameObject("light", typeof(rotateLightObject));
        GameObject bubble = new GameObject("bubble1", typeof(bubbleObject));
        GameObject queue = new GameObject("queue", typeof(MeshRenderer));
        SZUIRenderQueue rq = queue.AddComponent<SZUIRenderQueue>();
        // With runOnlyOnce set, the component puts queue 3100 on the renderer's material and then
        // disables itself.
        rq.runOnlyOnce = true;
        GameObject anim = new GameObject("anim", typeof(Image));
        UGUISpriteAnimation frames = anim.AddComponent<UGUISpriteAnimation>();
        // Three frames at 10 fps: after the next 14 frames the animation rests on wave3 and has
        // stopped playing.
        frames.SetAnimInfo(new AssetBundleFake("Res/Anim"), "wave", 3);
        frames.fps = 10;
        Frames(1);
        frames.Play();
        Frames(14);
        Assert.Equal(Mathf.Repeat(Time.time * 0.25f, 1f), water.GetComponent<UITexture>().uvRect.x, 3);
        Assert.Equal(45f, light.transform.localEulerAngles.z, 0);
        Assert.Equal(3100, queue.GetComponent<Renderer>().sharedMaterial.renderQueue);
        Assert.False(rq.enabled);
        Assert.Equal("wave3", anim.GetComponent<Image>().sprite.name);
        Assert.False(frames.isPlaying);
        Frames(26 * 30);
        Assert.InRange(bubble.transform.position.z, -30f, 29f);
        Assert.Equal(-10f, bubble.transform.position.y, 1);
        foreach (GameObject g in new[] { water, light, bubble, queue, anim }) Object.Destroy(g);
    }

    [Fact]
    public void AtlasMasterReplacesKeyedLabelTextFromTheStringTable()
    {
        GameObject root = new GameObject("dialog");
        GameObject label = new GameObject("title", typeof(UILabel));
        label.transform.parent = root.transform;
        label.GetComponent<UILabel>().text = "@6400";
        // ReplaceText swaps a label's "@" plus key text, here key 6400, for that key's entry in
        // the string table.
        AtlasMaster.ReplaceText(root);
        Assert.Equal("确定要退出游戏吗？", label.GetComponent<UILabel>().text);
        Object.Destroy(root);
    }

    [Fact]
    public void TextSpacesBecomeNonBreakingWheneverTheTextChanges()
    {
        GameObject go = new GameObject("name", typeof(Text));
        // The component rewrites the Text whenever it changes, so each plain space in "a b c"
        // becomes U+00A0.
        go.AddComponent<NonBreakingSpaceTextComponent>();
        go.GetComponent<Text>().text = "a b c";
        Assert.Equal("a\u00A0b\u00A0c", go.GetComponent<Text>().text);
        Object.Destroy(go);
    }
}
