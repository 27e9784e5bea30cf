/*
 * Drives a recharge panel. Show asks the server for the charge list through the shared HTTP
 * callback. Assigning ChargeListInfo records the channel-2 entry, shows the first channel button
 * and lays out quick-recharge pages of six amount buttons. A typed amount or a quick button sends
 * a pay request for the current channel. onPayCallback then opens a web view for the returned
 * order and starts polling with InvokeRepeating("onPayQuery"), while V_Update counts seconds down
 * on the query overlay. onQueryCallback updates the coin count and either keeps polling or closes
 * the overlay, and Hide stops any running poll.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// 充值界面
/// 普通的快速充值
/// vip充值
/// </summary>
public class Panel_Pay : UIBase
{
    //中间部分
    private GameObject m_objMainBg;

    //普通充值
    private GameObject m_objNormalPay;
    //vip充值
    private GameObject m_objVipPay;

    //支付确认
    private GameObject m_objPayConfirm;
    //支付查询
    private GameObject m_objPayQuery;

    //快速充值
    private GameObject m_objNormalCreate;
    /// <summary>
    /// Prototype page, cloned by updateQuickRechargeInfo when neither the panel nor the pool under
    /// m_objNormalCreate holds a page with the needed name.
    /// </summary>
    private GameObject m_objNoramalTemplate;
    /// <summary>
    /// Scroll-view panel holding the visible pages named "Template1", "Template2" and so on;
    /// surplus pages are moved back under m_objNormalCreate for reuse rather than destroyed.
    /// </summary>
    private GameObject m_objNormalPanel;

    //vip充值
    private GameObject m_objVipCreate;
    private GameObject m_objVipTemplate;
    private GameObject m_objVipPanel;

    /// <summary>
    /// m_texTopBg and m_spTopTitle are both components on the same "TopBg" object, and both are
    /// restyled per channel from the pay table.
    /// </summary>
    private UITexture m_texTopBg;
    private UISprite m_spTopTitle;

    //查询订单号
    private string m_strQueryOrder;

    //充值数量
    private UIInput m_ipRechargeNum;

    //查询状态
    private UILabel m_lbOrderQuery;
    /// <summary>
    /// Seconds left in the on-screen countdown before the next query; V_Update only ticks while
    /// this is positive and the query overlay is active.
    /// </summary>
    private float m_fQueryTime;
    /// <summary>
    /// Accumulator for one-second steps; V_Update adds 1 instead of resetting it, so time that
    /// overshoots a step carries into the next.
    /// </summary>
    private float m_fIntervalTime = 1;

    /// <summary>
    /// One delegate is passed to every FishMsgSendMgr request, so all replies arrive in
    /// onHttpCallback.
    /// </summary>
    Action<int, byte[]> _actCallback;
    /// <summary>
    /// Six channel buttons, found in V_Init as obj_Channel/Sprite_1 to Sprite_6; all stay hidden
    /// until SetNormalList shows the first.
    /// </summary>
    GameObject[] m_objChannelBt = new GameObject[6];
    int[] m_iChannelType = new int[6];
    
    /// <summary>
    /// Channel whose m_dicListInfo entry supplies the minimum amount (v2) and the quick amounts
    /// (v3); SetNormalList resets it to 2.
    /// </summary>
    int m_iCurChannel = 2;

    new private static Panel_Pay _instance = null;
    /// <summary>
    /// Fetched from UIMgr by panel name on first use and cached; it stays null if the lookup yields
    /// no Panel_Pay.
    /// </summary>
    public static new Panel_Pay Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_Pay") as Panel_Pay;
            }
            return _instance;
        }
    }

    public protos.Common.ChargeList ChargeListInfo
    { 
        get {
                return m_ChargeList;
            }
        // Order matters: SetNormalList refills m_dicListInfo before updateQuickRechargeInfo reads
        // it, so the pages show the new list.
        set { 
                m_ChargeList = value;
                SetNormalList(m_ChargeList);
                updateQuickRechargeInfo();
            }
    }

    private protos.Common.ChargeList m_ChargeList = new protos.Common.ChargeList();
    /// <summary>
    /// Keyed by pay type (ChargeInfo.v1); SetNormalList only ever adds type 2.
    /// </summary>
    private Dictionary<int, protos.Common.ChargeInfo> m_dicListInfo = new Dictionary<int, protos.Common.ChargeInfo>();
    /// <summary>
    /// Maps a channel button's instance ID to its pay type for onChannelBtClick; SetNormalList
    /// clears it.
    /// </summary>
    private Dictionary<int, int> m_dicChannelBtToType = new Dictionary<int, int>();

    private protos.Common.RepStrReaptStr m_vipList = new protos.Common.RepStrReaptStr();
    public protos.Common.RepStrReaptStr VipRechargeListInfo
    {
        get { return m_vipList; }
        set { m_vipList = value; }
    }

    protected override void V_Init()
    {
        GameObject objTemp = null;

        base.V_Init();
        // Depth layering: the panel sits at PayUI, both scroll panels at PayUI + 1 and the query
        // overlay at PayUI + 2, so the overlay draws over the lists.
        this.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PayUI;
        this.transform.localPosition = new Vector3(0, 0, -200);

        m_objMainBg = this.transform.Find("Sprite_MainBg").gameObject;

        m_objNormalPay = m_objMainBg.transform.Find("Pay_Noramal").gameObject;
        m_objVipPay = m_objMainBg.transform.Find("Pay_Vip").gameObject;


        m_objPayConfirm = this.transform.Find("Panel_PayConfirm").gameObject;
        m_objPayQuery = this.transform.Find("Panel_PayQuery").gameObject;

        m_objPayQuery.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PayUI + 2;
        //快速充值
        m_objNormalCreate = m_objNormalPay.transform.Find("Scroll View/Create").gameObject;
        m_objNoramalTemplate = m_objNormalPay.transform.Find("Scroll View/Template").gameObject;
        m_objNormalPanel = m_objNormalPay.transform.Find("Scroll View/Panel").gameObject;
        m_objNormalPanel.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PayUI + 1;

        //vip充值
        m_objVipCreate = m_objVipPay.transform.Find("Sprite_bg/Scroll View/Create").gameObject;
        m_objVipTemplate = m_objVipPay.transform.Find("Sprite_bg/Scroll View/Template").gameObject;
        m_objVipPanel = m_objVipPay.transform.Find("Sprite_bg/Scroll View/Panel_Info").gameObject;
        m_objVipPanel.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PayUI + 1;

        m_ipRechargeNum = m_objNormalPay.transform.Find("TopBg/Input").GetComponent<UIInput>();
        m_ipRechargeNum.defaultText = CSVLoadMgr.Instance.m_stringCSV.GetString(7001);
        m_ipRechargeNum.inputType = UIInput.InputType.Standard;
        m_ipRechargeNum.keyboardType = UIInput.KeyboardType.Default;
        // Integer validation and an 11-character limit constrain the text that onRechargeBt later
        // parses with int.Parse.
        m_ipRechargeNum.validation = UIInput.Validation.Integer;
        m_ipRechargeNum.characterLimit = 11;

        m_texTopBg = m_objNormalPay.transform.Find("TopBg").GetComponent<UITexture>();
        m_spTopTitle = m_objNormalPay.transform.Find("TopBg").GetComponent<UISprite>();

        objTemp = m_objMainBg.transform.Find("close").gameObject;
        UIEventListener.Get(objTemp).onClick = onClosePayUI;


        //快速充值
        objTemp = m_objNormalPay.transform.Find("TopBg/Sprite_RechargeBt").gameObject;
        UIEventListener.Get(objTemp).onClick = onRechargeBt;
        objTemp = m_objNormalPay.transform.Find("TopBg/Input/SpriteDel").gameObject;
        UIEventListener.Get(objTemp).onClick = onDelPayNumBt;


        // Buttons are numbered from 1 in the hierarchy but stored from index 0; each starts hidden
        // and shares the onChannelBtClick handler.
        for (int i = 1; i < 7; i++)
        {
            m_objChannelBt[i - 1] = m_objMainBg.transform.Find("obj_Channel/Sprite_"+i).gameObject;
            UIEventListener.Get(m_objChannelBt[i - 1]).onClick = onChannelBtClick;
            m_objChannelBt[i - 1].SetActive(false);
        }


        InitConfirmUI();
        InitQueryUI();

        _actCallback = onHttpCallback;
        

    }

    protected override void V_Update()
    {
        base.V_Update();
        // The countdown runs only while m_fQueryTime is positive, and closing the overlay stops it
        // here. At 60 fps m_fIntervalTime drops by about 0.0167 per frame, so after about 60
        // frames it reaches 0, gains 1, and m_fQueryTime goes from 10 to 9 with the label redrawn.
        if (m_fQueryTime > 0)
        {
            if (!m_objPayQuery.activeSelf)
            {
                m_fQueryTime = 0;
                return;
            }
            m_fIntervalTime -= Time.deltaTime;
            if (m_fIntervalTime <= 0)
            {
                m_fIntervalTime++;
                m_fQueryTime--;
                m_lbOrderQuery.text = string.Format(CSVLoadMgr.Instance.m_stringCSV.GetString(7002), m_fQueryTime);
            }
            
        }
    }

    /// <summary>
    /// 初始化支付确认界面
    /// </summary>
    private void InitConfirmUI()
    {

    }

    /// <summary>
    /// 初始化支付查询界面
    /// </summary>
    private void InitQueryUI()
    {
        m_lbOrderQuery = m_objPayQuery.transform.Find("Sprite_Bg/Label_Time").GetComponent<UILabel>();
    }

    /// <summary>
    /// 展示
    /// </summary>
    public void Show()
    {
        // Show only requests the charge list; onShow displays the panel, resetting it first.
        Singleton<FishMsgSendMgr>.Instance.SendGetRechargeList(_actCallback);
    }

    public void onShow()
    {
        ResetUI();
        SetVisible(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void Hide()
    {
        // Stopping the repeating query first means no pay query keeps firing after the panel
        // closes.
        if (IsInvoking("onPayQuery"))
        {
            CancelInvoke("onPayQuery");
        }

        SetVisible(false);
    }

    /// <summary>
    /// Returns to the normal-pay view with both overlays closed, clears the tracked order and puts
    /// the countdown back to its idle values.
    /// </summary>
    private void ResetUI()
    {
        m_strQueryOrder = string.Empty;
        m_fQueryTime = 0;
        m_fIntervalTime = 1;

        m_objNormalPanel.GetComponent<UIScrollView>().ResetPosition();

        m_objMainBg.SetActive(true);

        m_objNormalPay.SetActive(true);
        m_objVipPay.SetActive(false);
        m_objPayConfirm.SetActive(false);
        m_objPayQuery.SetActive(false);
    }

    /// <summary>
    /// 关闭按钮监听函数
    /// </summary>
    /// <param name="obj"></param>
    private void onClosePayUI(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        Hide();
        ResetUI();
    }

    /// <summary>
    /// Takes the first chargeInfo entry whose v1 is 2, stores it, shows channel button 0 with that
    /// type's button art, and stops; entries of other types are ignored. The title sprite and the
    /// background texture, loaded by name from Resources, are always set for type 2.
    /// </summary>
    private void SetNormalList(protos.Common.ChargeList listInfo)
    {
        m_iCurChannel = 2;

        m_dicListInfo.Clear();
        m_dicChannelBtToType.Clear();

        Singleton<AtlasMaster>.Instance.AssignSprite(m_spTopTitle, Singleton<CSVLoadMgr>.Instance.m_PayCsv.GetTitlePic(2), false); //设置标题
        string strPicName = Singleton<CSVLoadMgr>.Instance.m_PayCsv.GetBgPic(2);
        m_texTopBg.mainTexture = Resources.Load("FishRes/Res/Tex/pay/Tex/" + strPicName, typeof(Texture2D)) as Texture2D; //设置背景图

        //设置通道按钮
        int nLength = listInfo.chargeInfo.Count;

        for (int i = 0; i < nLength; i++)
        {
            int nPayType = listInfo.chargeInfo[i].v1;

            if (nPayType == 2)
            {
                m_dicListInfo.Add(nPayType, listInfo.chargeInfo[i]);
                m_objChannelBt[0].SetActive(true);
                Singleton<AtlasMaster>.Instance.AssignSprite(m_objChannelBt[0].transform.Find("Sprite").GetComponent<UISprite>(), Singleton<CSVLoadMgr>.Instance.m_PayCsv.GetButtonPic(nPayType), false);
                break;
            }

        }


    }

    /// <summary>
    /// 关闭支付确认界面监听函数
    /// </summary>
    /// <param name="obj"></param>
    private void onCloseConfirmUI(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        m_objPayConfirm.SetActive(false);
    }

    /// <summary>
    /// 清空输入框监听函数
    /// </summary>
    /// <param name="obj"></param>
    private void onDelPayNumBt(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);

        m_ipRechargeNum.value = string.Empty;
    }

    /// <summary>
    /// 充值监听函数
    /// </summary>
    /// <param name="obj"></param>
    private void onRechargeBt(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);

        // Empty input shows tip 7003. Otherwise the amount must reach v2 of the current channel's
        // entry: with v2 = 10, an input of 5 is rejected with tip 7004 formatted with 10.
        if (string.IsNullOrEmpty(m_ipRechargeNum.value))
        {
            TipDialogUI.Instance.ShowTip(CSVLoadMgr.Instance.m_stringCSV.GetString(7003), false);
            return;
        }


        int numValue = int.Parse(m_ipRechargeNum.value);
        int minValue = m_dicListInfo[m_iCurChannel].v2;
        if (numValue < minValue)
        {
            TipDialogUI.Instance.ShowTip(string.Format(CSVLoadMgr.Instance.m_stringCSV.GetString(7004),minValue), false);
            return;
        }

        //显示查询界面
        m_lbOrderQuery.text = CSVLoadMgr.Instance.m_stringCSV.GetString(7005);
        // The overlay is shown before the request goes out, so it is already open when
        // onPayCallback starts polling.
        m_objPayQuery.SetActive(true);

        //发消息
        Singleton<FishMsgSendMgr>.Instance.SendPay(_actCallback, numValue.ToString(), m_iCurChannel);

    }

    /// <summary>
    /// Button and page numbers come from object names. "Sprite_bt3" gives Substring(9) = "3", so
    /// nNum = 2; parent "Template2" gives Substring(8) = "2". The index is (2 - 1) * 6 + 2 = 8, the
    /// ninth quick amount. Indexes past the list are ignored, and the amount string itself is sent
    /// as the pay value.
    /// </summary>
    private void onQuickRechargeBt(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);

        //数值
        string sName = obj.name;
        int nNum = int.Parse(sName.Substring(9)) - 1;


        //页面号
        int nPageNum = int.Parse(obj.transform.parent.name.Substring(8));

        int nRealIndex = ((nPageNum - 1) * 6) + nNum;

        if (nRealIndex >= m_dicListInfo[m_iCurChannel].v3.Count) return;
        
        string strOrder = m_dicListInfo[m_iCurChannel].v3[nRealIndex];

        //发消息
        Singleton<FishMsgSendMgr>.Instance.SendPay(_actCallback, strOrder, m_iCurChannel);
    }

    /// <summary>
    /// Lays out the quick amounts of one pay type as pages of six buttons, 1200 units apart along
    /// x. Page i reuses Template{i} from the panel if it has at least i children, from the pool
    /// m_objNormalCreate if both together reach i, or clones m_objNoramalTemplate. Only clones get
    /// onQuickRechargeBt listeners, since reused pages already carry them. It returns with no
    /// change if the scene objects are missing or the type has no entry.
    /// </summary>
    private void updateQuickRechargeInfo(int iPayType = 2)
    {
        if (m_objNormalPanel == null || m_objNormalCreate == null || m_objNoramalTemplate == null)
        {
            return;
        }

        if (!m_dicListInfo.ContainsKey(iPayType)) return;

        float objSpace = 1200;


        //总共多少数据
        int nCount = m_dicListInfo[iPayType].v3.Count;

        //总共多少页
        int nPageCount = Mathf.CeilToInt((float)nCount / 6);

        //childCount已经创建对象个数
        int nChildCount = m_objNormalPanel.transform.childCount + m_objNormalCreate.transform.childCount;

        // For example, 13 amounts give CeilToInt(13 / 6f) = 3 pages; with a single page, scrolling
        // is switched off.
        if (nPageCount <= 1)
        {
            m_objNormalPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objNormalPanel.GetComponent<UIScrollView>().enabled = true;
        }

        StringBuilder sName = new StringBuilder();
        int i = 1;
        for (; i <= nPageCount; i++)
        {
           
            sName.Length = 0;
            sName.Append("Template");
            sName.Append(i.ToString());
            GameObject objTemplate = null;
            if (i > nPageCount)
            {
                if (i <= m_objNormalPanel.transform.childCount)
                {
                    objTemplate = m_objNormalPanel.transform.Find(sName.ToString()).gameObject;
                    objTemplate.SetActive(false);
                    objTemplate.transform.parent = m_objNormalCreate.transform;
                    continue;
                }
                else
                {
                    break;
                }
               
            }


            bool bNewTemp = false;
            //查找对象
            if (i <= m_objNormalPanel.transform.childCount)
            {
                objTemplate = m_objNormalPanel.transform.Find(sName.ToString()).gameObject;
            }
            else if (i <= nChildCount)
            {
                objTemplate = m_objNormalCreate.transform.Find(sName.ToString()).gameObject;
            }
            else
            {
                bNewTemp = true;
                objTemplate = GameObject.Instantiate(m_objNoramalTemplate);
            }
            

            if (objTemplate == null)
            {
                Debug.Log("Instantiate Template error");
                return;
            }
            //设置对象位置和名称等
            float panelTopPos = 0;
            float objPosX = panelTopPos + (objSpace * (i - 1));

            objTemplate.name = sName.ToString();
            objTemplate.transform.parent = m_objNormalPanel.transform;
            objTemplate.transform.localScale = Vector3.one;
            objTemplate.transform.localPosition = new Vector3(objPosX, 0, 0);
            objTemplate.SetActive(true);

            //游戏币
            for (int j = 1; j < 7; j++)
            {
                // Button j of page i maps to amount (i - 1) * 6 + (j - 1); on the last of 3 pages
                // for 13 amounts, only Sprite_bt1 (index 12) stays visible.
                int nRealIndex = ((i - 1) * 6) + (j - 1);

                
                sName.Length = 0;
                sName.Append("Sprite_bt");
                sName.Append(j.ToString());
                string sBtName = sName.ToString();

                GameObject objBt = objTemplate.transform.Find(sBtName).gameObject;

                if (bNewTemp)
                {
                    UIEventListener.Get(objBt).onClick = onQuickRechargeBt;
                }

                if (nRealIndex >= nCount)
                {
                    objBt.SetActive(false);
                    continue;
                }



                objBt.SetActive(true);
                UILabel lbShowNum = objBt.transform.Find("Num").GetComponent<UILabel>();
                // Amounts arrive as strings and are shown with two decimals, so "50" becomes
                // "50.00".
                float fNum = float.Parse(m_dicListInfo[iPayType].v3[nRealIndex]);
                lbShowNum.text = fNum.ToString("#0.00");
            }
        }

        //销毁多于按钮
        for (int nShown = m_objNormalPanel.transform.childCount; nShown >= i; i++)
        {

            // After the main loop, i is nPageCount + 1; pages from there up to the panel's child
            // count at loop start are hidden and returned to the pool.
            sName.Length = 0;
            sName.Append("Template");
            sName.Append(i.ToString());

            GameObject objTemplate = m_objNormalPanel.transform.Find(sName.ToString()).gameObject;
            objTemplate.SetActive(false);
            objTemplate.transform.parent = m_objNormalCreate.transform;
        }
    }

    private void updateVipRechargeInfo()
    {
    }

    private void onCopySelfBt(GameObject obj)
    {
    }

    private void onProxyRechargeBt(GameObject obj)
    {

    }

    private void onCopyQQBt(GameObject obj)
    {
    }

    private void onCopyWXBt(GameObject obj)
    {
    }


    /// <summary>
    /// 通道按钮监听回调
    /// </summary>
    /// <param name="obj"></param>
    private void onChannelBtClick(GameObject obj)
    {
        // Acts only for buttons registered in m_dicChannelBtToType and only for a type other than
        // the current one. Type 1 does nothing; any other type becomes the current channel,
        // restyles the top area and rebuilds the pages.
        if (!m_dicChannelBtToType.ContainsKey(obj.GetInstanceID())) return;

        //通道类型
        int nType = m_dicChannelBtToType[obj.GetInstanceID()];

        if (nType == m_iCurChannel) return;

        if (nType == 1)
        {
        }
        else
        {
            m_iCurChannel = nType;
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spTopTitle, Singleton<CSVLoadMgr>.Instance.m_PayCsv.GetTitlePic(nType), false); //设置标题
            string strPicName = Singleton<CSVLoadMgr>.Instance.m_PayCsv.GetBgPic(nType);
            m_texTopBg.mainTexture = Resources.Load("FishRes/Res/Tex/pay/Tex/" + strPicName, typeof(Texture2D)) as Texture2D; //设置背景图

            updateQuickRechargeInfo(nType); //更新显示
        }
    }

    /// <summary>
    /// strs holds the order id, a URL, HTML and a mode. "geturl" opens the URL, "posturl" passes
    /// the HTML to the post-URL web view, and any other mode renders the HTML. Auto-fire is
    /// switched off when a game scene exists.
    /// </summary>
    public void onPayCallback(protos.Common.StrList synQuery)
    {

        //设置订单号
        m_strQueryOrder = synQuery.strs[0];
        string strUrl = synQuery.strs[1];
        string strhtml = synQuery.strs[2];
        string strState = synQuery.strs[3];


        //显示对应页面
        //直接调用平台显示函数

        if (strState == "geturl")
        {
            LuaFramework.PlatformUtil.openWebViewWithUrl(strUrl);
        }
        else if (strState == "posturl")
        {
            LuaFramework.PlatformUtil.openWebViewWithPostUrl(strhtml);
        }
        else
        {
            LuaFramework.PlatformUtil.openWebViewWithHTML(strhtml);
        }


        if (gameInfo.getInstance().GameScene != null)
        {
            gameInfo.getInstance().GameScene.toggelAutoFire(false);
        }


        if (IsInvoking("onPayQuery"))
        {
            CancelInvoke("onPayQuery");
        }

        // Any earlier poll is cancelled first, so only one runs; the first query fires after 10
        // seconds and then every 11, in step with the 10-second countdown that onPayQuery
        // restarts.
        InvokeRepeating("onPayQuery", 10.0f, 11f);
    }

    /// <summary>
    /// strs holds the order id, a numeric state and an optional coin total. A non-empty total
    /// updates the stored coins and, while in a game with role info, the seat display.
    /// </summary>
    public void onQueryCallback(protos.Common.StrList str)
    {
        m_strQueryOrder = str.strs[0];
        int nState = int.Parse(str.strs[1]);
        if (!string.IsNullOrEmpty(str.strs[2]))
        {
            long money = long.Parse(str.strs[2]);
            gameInfo.getInstance().UserSelf.CoinCount = money;
            if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame && gameInfo.getInstance().PlayerInfo.RoleInfos != null)
            {
                gameInfo.getInstance().GameScene.updateUserInfo((byte)gameInfo.getInstance().PlayerInfo.RoleInfos.myDeskRole.pos, gameConfig.userInfoChangeType.CoinChanged, money);
            }
        }

        // State 0 keeps polling, starting an immediate repeat only when none is running. Any other
        // state closes the overlay, stops polling and resets the countdown, and state 1 also shows
        // tip 7006.
        if (nState == 0)
        {
            if (!IsInvoking("onPayQuery"))
            {
                InvokeRepeating("onPayQuery", 0.0f, 11f);
                m_fQueryTime = 10;
                m_fIntervalTime = 1;
            }
        }
        else
        {
            m_objPayQuery.SetActive(false);
            CancelInvoke("onPayQuery");

            m_fQueryTime = 0;
            m_fIntervalTime = 1;
            if (nState == 1)
            {
                TipDialogUI.Instance.ShowTip(CSVLoadMgr.Instance.m_stringCSV.GetString(7006), false);
            }
        }
    }

    /// <summary>
    /// Restarts the ten-second countdown and its label before each query for m_strQueryOrder.
    /// </summary>
    private void onPayQuery()
    {
        m_fQueryTime = 10;
        m_fIntervalTime = 1;

        m_lbOrderQuery.text = string.Format(CSVLoadMgr.Instance.m_stringCSV.GetString(7002), m_fQueryTime);
        Singleton<FishMsgSendMgr>.Instance.SendPayQuery(_actCallback, m_strQueryOrder);
    }

    /// <summary>
    /// Code 200 passes the body to FishMsgHelper for reading; any other code decodes the body with
    /// Encoding.Default and shows it as a tip.
    /// </summary>
    private void onHttpCallback(int iCode, byte[] data)
    {
        if (iCode == 200)
            Singleton<FishMsgHelper>.Instance.ReadHttpMsg(data);
        else
        {
            string strError = System.Text.Encoding.Default.GetString(data);
            TipDialogUI.Instance.ShowTip(strError, false);
        }
    }


}
