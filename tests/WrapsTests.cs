/*
 * Tests the generated Lua bindings. Each test builds its own LuaState through Bound, runs a chunk
 * that calls C# types from Lua, checks the results on the C# side, and then disposes the state.
 * Lua returns numbers as doubles, which is why counts and states are compared as 2.0, 3.0 or -1.0.
 * EngineLoop.Frame steps time wherever tweens, click delays or audio playback need it to pass.
 */
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WrapsTests
{
    /// <summary>
    /// Binds every wrapped type before the chunk runs, so the chunk can reach C# classes by name.
    /// The caller owns the returned state and must Dispose it.
    /// </summary>
    static LuaState Bound(string chunk)
    {
        LuaState L = new LuaState();
        LuaBinder.Bind(L);
        L.DoString(chunk);
        return L;
    }

    /// <summary>
    /// Sends a pointer click straight to the object's click handlers, with no real input.
    /// </summary>
    static void Click(GameObject go) => ExecuteEvents.Execute(go, new PointerEventData(), ExecuteEvents.pointerClickHandler);

    [Fact]
    public void LuaCreatesAPanelAndItsControlsCallLuaBack()
    {
        PanelManager pm = AppFacade.Instance.AddManager<PanelManager>(ManagerName.Panel);
        LuaState L = Bound(@"
            function open(pm) pm:CreatePanel('Prompt', 'PromptPanel', function(go) panel = go end) pm:ShowGoldEffect() return panel end
            function hook(lb, ok, toggle, input)
                local self = {}
                lb:AddClick(self, ok, function(s, go) clicks = (clicks or 0) + 1 end)
                lb:OnValueChanged(self, toggle, function(s, go, v) on = v end)
                lb:OnEndEdit(self, input, function(s, go, text) typed = text end)
            end");
        // open returns the panel only because CreatePanel has already run the Lua callback that
        // sets the global panel.
        GameObject panel = (GameObject)L.GetFunction("open").Call(new object[] { pm })[0];
        Assert.Equal("GuiCamera", panel.transform.parent.tag);
        Assert.True(panel.transform.parent.Find("GoldEffect").gameObject.activeSelf);
        LuaBehaviour lb = panel.GetComponent<LuaBehaviour>();
        GameObject ok = panel.transform.Find("btnOK").gameObject;
        InputField input = panel.transform.Find("inputName").GetComponent<InputField>();
        L.GetFunction("hook").Call(lb, ok, panel.transform.Find("toggleRemember").gameObject, input.gameObject);

        Click(ok); Click(ok);                       // the second is within the click delay
        // Sixteen frames pass the click delay, so the third click counts. The second click is
        // swallowed and the last comes after RemoveClick, so clicks ends at 2.
        for (int i = 0; i < 16; i++) EngineLoop.Frame();
        Click(ok);
        Click(panel.transform.Find("toggleRemember").gameObject);
        input.text = "fish";
        input.DeactivateInputField();
        lb.RemoveClick(ok);
        Click(ok);
        Assert.Equal(new object[] { 2.0, true, "fish" }, L.DoString("return clicks, on, typed"));

        // pcall turns the one-argument ClosePanel call into false plus the binding's overload
        // message, instead of an exception in C#.
        L.DoString("function bad(pm) return pcall(pm.ClosePanel, pm) end");
        Assert.Equal(new object[] { false, "no overload for method takes '1' arguments" }, L.GetFunction("bad").Call(new object[] { pm }));
        L.GetFunction("open").Call(new object[] { pm });   // already open: not created again
        Assert.Single(panel.transform.parent.GetComponentsInChildren<LuaBehaviour>());
        L.DoString("function close(pm) pm:ClosePanel('PromptPanel') pm:HideGoldEffect() end");
        L.GetFunction("close").Call(new object[] { pm });
        // Closing removes the panel from under the camera, which leaves its parent null.
        Assert.Null(panel.transform.parent);
        L.Dispose();
    }

    [Fact]
    public void LuaPoolsObjectsThroughGameObjectPoolAndGetObject()
    {
        GameObject prefab = new GameObject("bullet"), root = new GameObject("pool");
        prefab.SetActive(false);
        LuaState L = Bound(@"
            function f(prefab, root)
                local pool = LuaFramework.GameObjectPool.New('bullet', prefab, 2, 2, root)
                local a, b, c = pool:NextAvailableObject(), pool:NextAvailableObject(), pool:NextAvailableObject()
                pool:ReturnObjectToPool('bullet', a) pool:ReturnObjectToPool('bullet', b) pool:ReturnObjectToPool('bullet', c)
                local g = GetObject.New()
                local coin = g:CreatObject('coin', prefab)
                g:AutoRecycle(coin, 'coin')
                local again = g:CreatObject('coin', prefab)
                local x = IphoneXDevice.New()
                return pool, c, coin == again, again, x:GetIphoneXDeviceWidth(), x:GetIphoneXDeviceHeight()
            end");
        // The pool has sizes 2 and 2 under root. Three objects are taken and all returned, so root
        // keeps two inactive children.
        object[] r = L.GetFunction("f").Call(new object[] { prefab, root.transform });
        Assert.Equal(2, root.transform.childCount);
        Assert.False(root.transform.GetChild(0).gameObject.activeSelf);
        Assert.True((GameObject)r[1] == null);      // the third went over the pool's size and was destroyed
        // After AutoRecycle puts the coin back, the next CreatObject with the same key hands out
        // that same object.
        Assert.Equal(true, r[2]);
        Assert.Equal("coin", ((GameObject)r[3]).name);
        // Here the device width and height match the screen size.
        Assert.Equal(new object[] { (double)Screen.width, (double)Screen.height }, new[] { r[4], r[5] });
        L.DoString("function d(pool) pool:DestroyPool() end");
        L.GetFunction("d").Call(new object[] { r[0] });
        Assert.Equal(0, root.transform.childCount);
        L.Dispose();
    }

    [Fact]
    public void LuaBuildsAMeshAndLaysOutAVerticalGroup()
    {
        Mesh mesh = new Mesh();
        GameObject list = new GameObject("list");
        VerticalLayoutGroup group = list.AddComponent<VerticalLayoutGroup>();
        group.spacing = 10;
        group.padding.top = 5;
        foreach (float h in new[] { 30f, 50f })
        {
            GameObject item = new GameObject("item");
            item.transform.SetParent(list.transform);
            item.AddComponent<LayoutElement>().preferredHeight = h;
        }
        LuaState L = Bound(@"
            function f(mesh, group)
                local vh, c = UnityEngine.UI.VertexHelper.New(), {r = 255, g = 0, b = 0, a = 255}
                vh:AddVert({x = 0, y = 0, z = 0}, c, {x = 0, y = 0})
                vh:AddVert({x = 0, y = 1, z = 0}, c, {x = 0, y = 1})
                vh:AddVert({x = 1, y = 1, z = 0}, c, {x = 1, y = 1})
                vh:AddTriangle(0, 1, 2)
                vh:FillMesh(mesh)
                group:CalculateLayoutInputHorizontal() group:CalculateLayoutInputVertical()
                group:SetLayoutHorizontal() group:SetLayoutVertical()
                return vh.currentIndexCount, UnityEngine.UI.InputField.OnChangeEvent.New()
            end");
        object[] r = L.GetFunction("f").Call(new object[] { mesh, group });
        L.Dispose();
        // One triangle gives three indices, and the Lua colour table with r = 255 arrives in the
        // mesh as Color32 red.
        Assert.Equal(3.0, r[0]);
        Assert.IsType<InputField.OnChangeEvent>(r[1]);
        Assert.Equal(new Vector3(1, 1, 0), mesh.vertices[2]);
        Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
        Assert.Equal(255, mesh.colors32[0].r);
        // Items stack down from the top padding: the first at -5, the second at -5 − 30 − 10 =
        // -45. Preferred height is 5 + 30 + 10 + 50 = 95.
        Assert.Equal(new[] { -5f, -45f }, new[] { list.transform.GetChild(0).localPosition.y, list.transform.GetChild(1).localPosition.y });
        Assert.Equal(95f, group.preferredHeight);
        Object.Destroy(list);
    }

    [Fact]
    public void LuaDownloadsAFileOnAWorkerThreadAndPollsItsState()
    {
        // A fresh folder under the temp path keeps runs apart, and it is deleted at the end.
        string dir = Path.Combine(Path.GetTempPath(), "httpdl-" + System.Guid.NewGuid().ToString("N"));
        byte[] body = new byte[100000];
        new System.Random(1).NextBytes(body);
        using (var http = new LocalHttp())
        {
            http.Files["pkg.bin"] = body;
            LuaState L = Bound(@"
                d = LuaFramework.HttpDownLoad.New()
                function get(url, tmp, file) d:Download(url, tmp, file) end
                function poll() local n = d.newStat d.newStat = false return d.state, d.progress, n end");
            // Run starts a download, then polls from Lua every 5 ms while the state is 1, reading
            // and clearing newStat each time.
            object[] Run(params object[] args)
            {
                L.GetFunction("get").Call(args);
                object[] s;
                do { System.Threading.Thread.Sleep(5); s = L.DoString("return poll()"); } while ((double)s[0] == 1);
                return s;
            }
            // Success is state 2 with progress 1 and newStat set, and the temp file has been moved
            // to the final name. A missing file ends in state -1.
            Assert.Equal(new object[] { 2.0, 1.0, true }, Run(http.Url + "pkg.bin", dir + "/pkg.tmp", dir + "/pkg.bin"));
            Assert.Equal(body, File.ReadAllBytes(dir + "/pkg.bin"));
            Assert.False(File.Exists(dir + "/pkg.tmp"));
            Assert.Equal(-1.0, Run(http.Url + "missing.bin", dir + "/m.tmp", dir + "/m.bin")[0]);
            L.Dispose();
        }
        Directory.Delete(dir, true);
    }

    [Fact]
    public void LuaMovesAFishAlongAPathAndFindsFishByBombAndRay()
    {
        GameObject fish = new GameObject("fish"), still = new GameObject("still");
        GameObject near = new GameObject("fish_7"), far = new GameObject("fish_8");
        // fish_7 lies 1 unit from the origin, inside the bomb radius of 3. fish_8 at distance 6 is
        // outside that radius but lies under the mouse ray.
        near.transform.position = new Vector3(1, 0, 0);
        far.transform.position = new Vector3(0, 0, 6);
        near.AddComponent<BoxCollider>();
        far.AddComponent<BoxCollider>();
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        // The mouse sits on fish_8's screen point, so the ray from the camera at z -10 hits it.
        Input.mousePosition = cam.WorldToScreenPoint(far.transform.position);
        LuaState L = Bound(@"
            function f(fish, still, cam)
                local mover = FishMovePath.New()
                mover.pathType = DG.Tweening.PathType.Linear
                mover:DoMovePath(fish, {{x = 10, y = 0, z = 0}, {x = 10, y = 10, z = 0}}, 2)
                mover:DoMovePathNoVector(still, {{x = 0, y = 5, z = 0}}, 1)
                return BombFish.New():SearchNearUnits({x = 0, y = 0, z = 0}, 3), mover:RayFindGameObject(cam), mover.name
            end");
        // RayFindGameObject also leaves the hit object's name in mover.name.
        Assert.Equal(new object[] { "fish_7", "fish_8", "fish_8" }, L.GetFunction("f").Call(new object[] { fish, still, cam }));
        for (int i = 0; i < 15; i++) EngineLoop.Frame();
        // After 15 frames the linear path has the fish near x 5, halfway along its first 10-unit
        // leg and facing +x. DoMovePathNoVector leaves the other object's rotation untouched.
        Assert.InRange(fish.transform.position.x, 4.9f, 5.1f);
        Assert.InRange(fish.transform.forward.x, 0.99f, 1.01f);
        Assert.Equal(Quaternion.identity, still.transform.rotation);
        for (int i = 0; i < 50; i++) EngineLoop.Frame();
        // Fifty more frames finish both tweens exactly at their last points.
        Assert.Equal(new Vector3(10, 10, 0), fish.transform.position);
        Assert.Equal(new Vector3(0, 5, 0), still.transform.position);
        L.Dispose();
        foreach (GameObject g in new[] { fish, still, near, far, cam.gameObject }) Object.Destroy(g);
    }

    [Fact]
    public void LuaMakesASoundWithLeanAudioAndPlaysIt()
    {
        // The volume stays full until 0.095 s and the period stays 0.01 s. The generator turns
        // this into 10 waves.
        AnimationCurve volume = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.095f, 1));
        AnimationCurve period = new AnimationCurve(new Keyframe(0, 0.01f), new Keyframe(0.1f, 0.01f));
        LuaState L = Bound(@"
            function f(volume, period)
                local clip = LeanAudio.createAudio(volume, period, LeanAudio.options())
                return clip, LeanAudio.play(clip), LeanAudio.generatedWaveDistancesCount
            end");
        object[] r = L.GetFunction("f").Call(new object[] { volume, period });
        L.Dispose();
        AudioClip clip = (AudioClip)r[0];
        AudioSource source = (AudioSource)r[1];
        float[] samples = new float[clip.samples];
        clip.GetData(samples, 0);
        Assert.Equal(10.0, r[2]);
        // The range of 4409 to 4410 samples allows for rounding of the clip length.
        Assert.InRange(samples.Length, 4409, 4410);
        Assert.InRange(samples[110], 0.99f, 1f);                 // a quarter of the first 0.01 s wave
        // LeanAudio.play returns the source on a temporary object, already playing.
        Assert.True(source.isPlaying);
        for (int i = 0; i < 5; i++) EngineLoop.Frame();
        Assert.True(source == null);                             // its temporary object is gone when the clip ends
    }
}
