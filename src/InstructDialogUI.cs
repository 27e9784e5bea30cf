/*
 * Shows a tabbed grid of instruct entries (fish, weapon, prop) with four items per row. Every tab
 * change and every show funnels into updateRealPanel, which asks FishUtil for the ids of one type
 * and lays them out in rows cloned from a template. Rows are named Template1, Template2 and so on
 * and are reused rather than destroyed. Rows no longer needed are hidden and parked under the
 * Create node, and later rebuilds pull them back by name before instantiating new ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using config;
public class InstructDialogUI : UIBase
{
    public InstructDialogUI()
    {
    }

    /// <summary>
    /// Resolved lazily through UIMgr by panel name and cached; the as cast gives null if the
    /// registered component is of another type.
    /// </summary>
    public static InstructDialogUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UIMgr.Instance.GetPanelComponent("InstructDialogUI") as InstructDialogUI;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Caches the three scroll-view nodes that updateRealPanel depends on and wires the tabs and
    /// both close targets (the close button and Sprite_Collision). The fish list is built here
    /// once, so the grid has content before ShowDlg runs.
    /// </summary>
    protected override void V_Init()
    {
        base.V_Init();
        this._objRealPanel = transform.Find("Scroll View/Panel");
        this._objRealTemplate = transform.Find("Scroll View/Template");
        this._objRealCreate = transform.Find("Scroll View/Create");
        this._fishToggle = transform.Find("Sprite_Tabs/Sprite_Fish").gameObject.GetComponent<UIToggle>();
        EventDelegate.Add(this._fishToggle.onChange, new EventDelegate.Callback(this.FishToggleClick));
        this._weaponToggle = transform.Find("Sprite_Tabs/Sprite_Weapon").gameObject.GetComponent<UIToggle>();
        EventDelegate.Add(this._weaponToggle.onChange, new EventDelegate.Callback(this.WeaponToggleClick));
        this._propToggle = transform.Find("Sprite_Tabs/Sprite_Prop").gameObject.GetComponent<UIToggle>();
        EventDelegate.Add(this._propToggle.onChange, new EventDelegate.Callback(this.PropToggleClick));
        GameObject closeObj = transform.Find("close").gameObject;
        UIEventListener.Get(closeObj).onClick = new UIEventListener.VoidDelegate(this.CloseButtonClick);
        closeObj = transform.Find("Sprite_Collision").gameObject;
        UIEventListener.Get(closeObj).onClick = new UIEventListener.VoidDelegate(this.CloseButtonClick);
        this.updateRealPanel(InstructTypeE.Fish);
    }

    public void ShowDlg()
    {
        this.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
        this.gameObject.SetActive(true);
        this._fishToggle.value = true;
        // The explicit rebuild fills the fish list whether or not setting the toggle raises its
        // change callback.
        this.updateRealPanel(InstructTypeE.Fish);
    }

    public void SetFishType()
    {
        this._fishToggle.value = true;
        this.updateRealPanel(InstructTypeE.Fish);
    }

    /// <summary>
    /// Returns early if any scroll-view node is missing. The grid has ceil(count / 4) rows, each
    /// 250 units below the one before, starting at y 0. For 9 ids that gives 3 rows at y 0, -250
    /// and -500, with one item shown in the last row and its other three hidden. Scrolling is
    /// turned off when everything fits in a single row.
    /// </summary>
    private void updateRealPanel(InstructTypeE type)
    {
        if (this._objRealPanel == null || this._objRealTemplate == null || this._objRealCreate == null)
        {
            return;
        }
        List<int> instructIds = FishUtil.FindInstructFormType(type);
        int count = instructIds.Count;
        int rowCount = Mathf.CeilToInt(count / 4f);
        // Counts every row built so far, both visible and parked. The loop runs to the larger of
        // this and the rows needed, so surplus rows get parked.
        int existingCount = this._objRealPanel.transform.childCount + this._objRealCreate.transform.childCount;
        StringBuilder stringBuilder = new StringBuilder();
        if (rowCount <= 1)
        {
            this._objRealPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            this._objRealPanel.GetComponent<UIScrollView>().enabled = true;
        }
        this._objRealPanel.GetComponent<UIScrollView>().ResetPosition();
        float posY = 0f;
        for (int row = 1; row <= Mathf.Max(rowCount, existingCount); row++)
        {
            stringBuilder.Length = 0;
            stringBuilder.Append("Template");
            stringBuilder.Append((row).ToString());
            GameObject rowObj = null;
            // A surplus row moves from Panel to Create and is hidden. If it isn't under Panel, an
            // earlier rebuild already parked it, and because names are consecutive the loop stops
            // there.
            if (row > rowCount)
            {
                if (!this._objRealPanel.transform.Find(stringBuilder.ToString()))
                {
                    break;
                }
                rowObj = this._objRealPanel.transform.Find(stringBuilder.ToString()).gameObject;
                rowObj.SetActive(false);
                rowObj.transform.parent = this._objRealCreate.transform;
            }
            else
            {
                // childCount is read live, so it grows as parked rows move back under Panel.
                // Example: Panel holds Template1 and Create holds Template2 and Template3; for 3
                // rows, row 1 comes from Panel and rows 2 and 3 from Create.
                if (row <= this._objRealPanel.transform.childCount)
                {
                    rowObj = this._objRealPanel.transform.Find(stringBuilder.ToString()).gameObject;
                }
                else if (row <= existingCount)
                {
                    rowObj = this._objRealCreate.transform.Find(stringBuilder.ToString()).gameObject;
                }
                else
                {
                    rowObj = UnityEngine.Object.Instantiate<GameObject>(this._objRealTemplate.gameObject);
                }
                if (rowObj == null)
                {
                    UnityEngine.Debug.Log("Instantiate Template error");
                    return;
                }
                // Naming a fresh clone TemplateN is what lets later rebuilds find it by name.
                rowObj.name = stringBuilder.ToString();
                rowObj.transform.parent = this._objRealPanel.transform;
                rowObj.transform.localScale = Vector3.one;
                rowObj.transform.localPosition = new Vector3(0f, posY, 0f);
                rowObj.SetActive(true);
                float rowHeight = -250f;
                for (int i = 1; i < 5; i++)
                {
                    stringBuilder.Length = 0;
                    stringBuilder.Append("Item");
                    stringBuilder.Append((i).ToString());
                    string itemName = stringBuilder.ToString();
                    GameObject itemObj = rowObj.transform.Find(itemName).gameObject;
                    // Flat index into instructIds; row 3, item 2 gives (3-1)*4 + 2-1 = 9.
                    int index = (row - 1) * 4 + i - 1;
                    if (index >= count)
                    {
                        itemObj.SetActive(false);
                    }
                    else
                    {
                        itemObj.SetActive(true);
                        InstructCsvStruct info = FishUtil.FindInstructFormId(instructIds[index]);
                        // An id without a config record is skipped, and that cell keeps its
                        // current contents.
                        if (info == null)
                        {
                            continue;
                        }
                        this.SetItemInfo(itemObj, info);
                    }
                }
                posY += rowHeight;
            }
        }
    }

    /// <summary>
    /// The label reads the localized name, then " X", the multiplier and string 1552; name A with
    /// multiplier 20 gives "A X20" followed by that string.
    /// </summary>
    private void SetItemInfo(GameObject item, InstructCsvStruct info)
    {
        UILabel nameLabel = item.transform.Find("Label_Name").GetComponent<UILabel>();
        nameLabel.text = FishUtil.LoadStringCsvFromDict(info.mName);
        UISprite iconSprite = item.transform.Find("Sprite_Icon").GetComponent<UISprite>();
        Singleton<AtlasMaster>.Instance.AssignSprite(iconSprite, info.spName, false);
        GameObject bgObj = item.transform.Find("Sprite_Bg1").gameObject;
        nameLabel.text = nameLabel.text + " X" + info.multiplyingPower + Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1552);
        bgObj.SetActive(true);
    }

    /// <summary>
    /// Plays the click sound on every change, on or off, but rebuilds the list only when this tab
    /// is the one turned on.
    /// </summary>
    private void FishToggleClick()
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (this._fishToggle.value)
        {
            this.updateRealPanel(InstructTypeE.Fish);
        }
    }

    private void WeaponToggleClick()
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (this._weaponToggle.value)
        {
            this.updateRealPanel(InstructTypeE.Weapon);
        }
    }

    private void PropToggleClick()
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (this._propToggle.value)
        {
            this.updateRealPanel(InstructTypeE.Prop);
        }
    }

    private void CloseButtonClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        this.gameObject.SetActive(false);
    }

    private static InstructDialogUI _instance = null;
    private Transform _objRealPanel;
    private Transform _objRealTemplate;
    /// <summary>
    /// Pool of rows hidden by earlier rebuilds, kept for reuse.
    /// </summary>
    private Transform _objRealCreate;
    private UIToggle _fishToggle;
    private UIToggle _weaponToggle;
    private UIToggle _propToggle;
}
