using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WrapsTests
{
    static LuaState Bound(string chunk)
    {
        LuaState L = new LuaState();
        LuaBinder.Bind(L);
        L.DoString(chunk);
        return L;
    }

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
        GameObject panel = (GameObject)L.GetFunction("open").Call(new object[] { pm })[0];
        Assert.Equal("GuiCamera", panel.transform.parent.tag);
        Assert.True(panel.transform.parent.Find("GoldEffect").gameObject.activeSelf);
        LuaBehaviour lb = panel.GetComponent<LuaBehaviour>();
        GameObject ok = panel.transform.Find("btnOK").gameObject;
        InputField input = panel.transform.Find("inputName").GetComponent<InputField>();
        L.GetFunction("hook").Call(lb, ok, panel.transform.Find("toggleRemember").gameObject, input.gameObject);

        Click(ok); Click(ok);                       // the second is within the click delay
        for (int i = 0; i < 16; i++) EngineLoop.Frame();
        Click(ok);
        Click(panel.transform.Find("toggleRemember").gameObject);
        input.text = "fish";
        input.DeactivateInputField();
        lb.RemoveClick(ok);
        Click(ok);
        Assert.Equal(new object[] { 2.0, true, "fish" }, L.DoString("return clicks, on, typed"));

        L.DoString("function bad(pm) return pcall(pm.ClosePanel, pm) end");
        Assert.Equal(new object[] { false, "no overload for method takes '1' arguments" }, L.GetFunction("bad").Call(new object[] { pm }));
        L.GetFunction("open").Call(new object[] { pm });   // already open: not created again
        Assert.Single(panel.transform.parent.GetComponentsInChildren<LuaBehaviour>());
        L.DoString("function close(pm) pm:ClosePanel('PromptPanel') pm:HideGoldEffect() end");
        L.GetFunction("close").Call(new object[] { pm });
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
        object[] r = L.GetFunction("f").Call(new object[] { prefab, root.transform });
        Assert.Equal(2, root.transform.childCount);
        Assert.False(root.transform.GetChild(0).gameObject.activeSelf);
        Assert.True((GameObject)r[1] == null);      // the third went over the pool's size and was destroyed
        Assert.Equal(true, r[2]);
        Assert.Equal("coin", ((GameObject)r[3]).name);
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
        Assert.Equal(3.0, r[0]);
        Assert.IsType<InputField.OnChangeEvent>(r[1]);
        Assert.Equal(new Vector3(1, 1, 0), mesh.vertices[2]);
        Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
        Assert.Equal(255, mesh.colors32[0].r);
        Assert.Equal(new[] { -5f, -45f }, new[] { list.transform.GetChild(0).localPosition.y, list.transform.GetChild(1).localPosition.y });
        Assert.Equal(95f, group.preferredHeight);
        Object.Destroy(list);
    }

    [Fact]
    public void LuaDownloadsAFileOnAWorkerThreadAndPollsItsState()
    {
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
            object[] Run(params object[] args)
            {
                L.GetFunction("get").Call(args);
                object[] s;
                do { System.Threading.Thread.Sleep(5); s = L.DoString("return poll()"); } while ((double)s[0] == 1);
                return s;
            }
            Assert.Equal(new object[] { 2.0, 1.0, true }, Run(http.Url + "pkg.bin", dir + "/pkg.tmp", dir + "/pkg.bin"));
            Assert.Equal(body, File.ReadAllBytes(dir + "/pkg.bin"));
            Assert.False(File.Exists(dir + "/pkg.tmp"));
            Assert.Equal(-1.0, Run(http.Url + "missing.bin", dir + "/m.tmp", dir + "/m.bin")[0]);
            L.Dispose();
        }
        Directory.Delete(dir, true);
    }
}
