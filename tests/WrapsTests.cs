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
}
