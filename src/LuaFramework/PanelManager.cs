/*
 * Creates, finds and destroys UI panels as children of a UI root found by the GuiCamera tag,
 * loading prefabs from Resources at "abName/name". Parent finds the root on first use and caches
 * it, creating an empty "Canvas" with that tag if none exists. Panels are found by object name, so
 * CreatePanel renames each instance to its panel name, which lets ClosePanel and the duplicate
 * check find it. The gold effect is created once, kept in a field and shown or hidden.
 */
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 面板管理器: 面板从 Resources/包名/面板名 加载, 挂在 UI 根节点 (标签 GuiCamera) 下
    /// </summary>
    public class PanelManager : Manager
    {
        private Transform parent;
        private GameObject goldEffect;

        Transform Parent
        {
            get
            {
                // Unity's null check is also true for a destroyed root, so the root is looked up
                // again after a scene change destroys it.
                if (parent == null)
                {
                    GameObject go = GameObject.FindWithTag("GuiCamera");
                    if (go == null)
                    {
                        go = new GameObject("Canvas");
                        go.tag = "GuiCamera";
                    }
                    parent = go.transform;
                }
                return parent;
            }
        }

        /// <summary>
        /// 创建面板 (已存在则不再创建), 挂上 LuaBehaviour, 回调 func(面板)
        /// </summary>
        public void CreatePanel(string abName, string name, LuaFunction func)
        {
            // A name without '/' makes Transform.Find search only direct children, so a second
            // call with the same name does nothing.
            if (Parent.Find(name) != null) return;
            GameObject prefab = Resources.Load<GameObject>(abName + "/" + name);
            if (prefab == null)
            {
                Debug.LogError("CreatePanel: no panel " + abName + "/" + name);
                return;
            }
            GameObject go = Instantiate(prefab, Parent, false);
            // Instantiate adds "(Clone)" to the name; renaming lets Find(name) match it.
            go.name = name;
            go.AddComponent<LuaBehaviour>();
            if (func != null) func.Call(go);
        }

        /// <summary>
        /// 只加载面板资源, 交给 func(资源) 由 Lua 实例化
        /// </summary>
        public void LoadPanel(string abName, string name, LuaFunction func)
        {
            GameObject prefab = Resources.Load<GameObject>(abName + "/" + name);
            if (prefab == null) Debug.LogError("LoadPanel: no panel " + abName + "/" + name);
            // func is called even if loading fails, so Lua then receives nil.
            func.Call(prefab);
        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        public void ClosePanel(string name)
        {
            Transform panel = Parent.Find(name);
            if (panel != null) Destroy(panel.gameObject);
        }

        /// <summary>
        /// 金币特效 (Resources/GoldEffect), 显示在最上层
        /// </summary>
        public void ShowGoldEffect()
        {
            if (goldEffect == null)
            {
                goldEffect = Instantiate(Resources.Load<GameObject>("GoldEffect"), Parent, false);
                goldEffect.name = "GoldEffect";
            }
            // As the last sibling it is drawn on top of the other UI children of the root.
            goldEffect.transform.SetAsLastSibling();
            goldEffect.SetActive(true);
        }

        public void HideGoldEffect()
        {
            if (goldEffect != null) goldEffect.SetActive(false);
        }
    }
}
