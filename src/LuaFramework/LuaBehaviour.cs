/*
 * Adds UI event listeners that call Lua functions, and records for each GameObject one undo action
 * per listener in hooks. Click wraps Button.onClick with a per-listener cooldown, Trigger adds an
 * EventTrigger entry, and OnValueChanged and OnEndEdit attach to Toggle, Slider or InputField
 * events. RemoveClick runs and forgets every undo action of one object, and ClearClick does this
 * for all objects. OnDestroy calls ClearClick, so listeners added through this component are
 * removed when it is destroyed.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LuaFramework
{
    /// <summary>
    /// Lua 面板的界面事件: 按钮点击, 开关/滑条/输入框的值, 输入结束, EventTrigger 事件, 都回调 Lua 函数
    /// </summary>
    public class LuaBehaviour : View
    {
        /// <summary>
        /// 点击后这段时间 (秒) 内再点同一按钮不响应, 防止连点
        /// </summary>
        public const float ClickDelay = 0.5f;

        /// <summary>
        /// Removal goes only through these stored actions, so listeners added to the same
        /// components in other ways are left alone.
        /// </summary>
        private readonly Dictionary<GameObject, List<Action>> hooks = new Dictionary<GameObject, List<Action>>();

        void Keep(GameObject go, Action unhook)
        {
            List<Action> list;
            if (!hooks.TryGetValue(go, out list)) hooks[go] = list = new List<Action>();
            list.Add(unhook);
        }

        /// <summary>
        /// go must have a Button. Each call captures its own next, so every listener keeps a
        /// separate cooldown.
        /// </summary>
        void Click(GameObject go, float delay, Action call)
        {
            Button button = go.GetComponent<Button>();
            float next = 0;
            UnityAction a = () =>
            {
                // With delay 0.5, a click at 10.0 sets next to 10.5; a click at 10.3 is ignored
                // and one at 10.6 goes through. With delay 0 no click is ignored.
                if (Time.time < next) return;
                next = Time.time + delay;
                call();
            };
            button.onClick.AddListener(a);
            Keep(go, () => button.onClick.RemoveListener(a));
        }

        void Trigger(GameObject go, EventTriggerType type, Action call)
        {
            // An existing EventTrigger is reused; one is added only when missing.
            EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            // The event data is dropped; Lua receives only the values captured here.
            entry.callback.AddListener(data => call());
            trigger.triggers.Add(entry);
            Keep(go, () => trigger.triggers.Remove(entry));
        }

        public void AddClick(GameObject go, LuaFunction luafunc)
        {
            // This overload passes only go; the others pass the Lua self table first.
            Click(go, ClickDelay, () => luafunc.Call(go));
        }

        public void AddClick(LuaTable self, GameObject go, LuaFunction luafunc)
        {
            Click(go, ClickDelay, () => luafunc.Call(self, go));
        }

        public void AddClickWithDelay(LuaTable self, GameObject go, LuaFunction luafunc, float t)
        {
            Click(go, t, () => luafunc.Call(self, go));
        }

        public void AddClick_NoDelay(LuaTable self, GameObject go, LuaFunction luafunc)
        {
            Click(go, 0, () => luafunc.Call(self, go));
        }

        public void AddClick_parameter(LuaTable self, GameObject go, LuaFunction luafunc, LuaTable parameter)
        {
            Click(go, ClickDelay, () => luafunc.Call(self, go, parameter));
        }

        /// <summary>
        /// 点击事件 (EventTrigger, 任何对象都可以) 带参数回调
        /// </summary>
        public void AddEvent_parameter(LuaTable self, GameObject go, LuaFunction luafunc, LuaTable parameter)
        {
            Trigger(go, EventTriggerType.PointerClick, () => luafunc.Call(self, go, parameter));
        }

        /// <summary>
        /// Unlike AddEvent_parameter, this takes a string parameter and puts the function before go
        /// in its arguments.
        /// </summary>
        public void OnEvent_parameter(LuaTable self, LuaFunction luafunc, GameObject go, string parameter)
        {
            Trigger(go, EventTriggerType.PointerClick, () => luafunc.Call(self, go, parameter));
        }

        /// <summary>
        /// 值改变: 开关 (bool), 滑条 (float) 或输入框 (string), 回调 func(self, go, 值)
        /// </summary>
        public void OnValueChanged(LuaTable self, GameObject go, LuaFunction luafunc)
        {
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            // Toggle is checked first, then Slider; if neither exists, go must have an InputField.
            if (toggle != null)
            {
                UnityAction<bool> a = v => luafunc.Call(self, go, v);
                toggle.onValueChanged.AddListener(a);
                Keep(go, () => toggle.onValueChanged.RemoveListener(a));
            }
            else if (slider != null)
            {
                UnityAction<float> a = v => luafunc.Call(self, go, v);
                slider.onValueChanged.AddListener(a);
                Keep(go, () => slider.onValueChanged.RemoveListener(a));
            }
            else
            {
                InputField input = go.GetComponent<InputField>();
                UnityAction<string> a = v => luafunc.Call(self, go, v);
                input.onValueChanged.AddListener(a);
                Keep(go, () => input.onValueChanged.RemoveListener(a));
            }
        }

        public void OnEndEdit(LuaTable self, GameObject go, LuaFunction luafunc)
        {
            InputField input = go.GetComponent<InputField>();
            UnityAction<string> a = v => luafunc.Call(self, go, v);
            input.onEndEdit.AddListener(a);
            Keep(go, () => input.onEndEdit.RemoveListener(a));
        }

        /// <summary>
        /// 去掉对象上的所有回调
        /// </summary>
        public void RemoveClick(GameObject go)
        {
            List<Action> list;
            // The object cast skips Unity's overloaded ==, so a destroyed GameObject, which Unity
            // treats as equal to null, still has its listeners removed.
            if ((object)go == null || !hooks.TryGetValue(go, out list)) return;
            foreach (Action unhook in list) unhook();
            hooks.Remove(go);
        }

        public void ClearClick()
        {
            // Keys are copied because RemoveClick removes entries from the dictionary during the
            // loop.
            foreach (GameObject go in new List<GameObject>(hooks.Keys)) RemoveClick(go);
        }

        protected void OnDestroy()
        {
            ClearClick();
        }
    }
}
