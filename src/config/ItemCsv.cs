/*
 * Builds a table of item data keyed by the ItemID column rather than by the row ID. postProcess
 * reads each row whose ID cell is not empty and copies the text columns directly. It parses the
 * sale price as a float and turns the Desc and ItemName numbers into text through the string table
 * held by Singleton<CSVLoadMgr>. The Get… lookups then read m_dicItem. When an item ID is absent
 * they return an empty string, or 0 for the price, so callers get no missing-key exception from
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace config
{
    #region item struct info

    //ItemInfo structure
    //物品结构体
    [System.Serializable]
    public class ItemInfo
    {
        public float m_fSell = 0;//售价
        public string m_strNameUI = string.Empty;
        public string m_strBigIcon = string.Empty;//物品图标
        /// <summary>
        /// Holds text resolved at load time, not the Desc number, so later changes to the string
        /// table do not reach it.
        /// </summary>
        public string m_strDesc = string.Empty;//介绍信息
        public string m_strItemName = string.Empty;//物品名字
        public string m_strSmallIcon = string.Empty;
        public string m_showPosition = string.Empty;//图标动作框的位置

    }
    #endregion

    public class ItemCsv : config.csvloader
    {
        #region Constructor
        /// <summary>
        /// Filled by postProcess and keyed by ItemID, so two rows sharing an ItemID make Add throw
        /// even if their row IDs differ.
        /// </summary>
        public Dictionary<int, ItemInfo> m_dicItem = new Dictionary<int, ItemInfo>();
        public ItemCsv()
        {

        }
        public ItemCsv(string fileName)
            : base(fileName, true, false)
        {

        }
        #endregion

        #region Methods
        public string GetAttrValue(string id, string val)
        {
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        public int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }

        public float GetAttrValueToFloat(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            // Parses with the invariant culture, so "2.5" reads as 2.5 on any device locale, while
            // a comma decimal such as "2,5" is not read that way. The double result is narrowed to
            // float.
            return strVal != string.Empty ? (float)double.Parse(strVal, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        }

        protected override void postProcess()
        {
            ItemInfo itemInfo;

            int iDesc;
            int iName;
            // 每一行一单元
            for (int i = 2; i < this.RowCount; i++)
            {
                // 取出每一行的第一列数据，作为ID号码
                string strID = this[i, row_id];

                // 如果为空则不做处理
                if (strID.Equals(string.Empty))
                {
                    continue;
                }

                // A non-numeric ID cell makes int.Parse throw out of postProcess.
                int iID = int.Parse(strID);

                // 创建新的结构体，用于保存一行数据内容
                itemInfo = new ItemInfo();

                // An empty ItemID cell yields 0, so such items land under key 0.
                int iItemID = this.GetAttrValueToInt(iID, "ItemID");

                // NameUI
                itemInfo.m_strNameUI = this.GetAttrValue(strID, "ItmeNameUI");

                //SellPrice
                itemInfo.m_fSell = this.GetAttrValueToFloat(iID, "Sell");
                                
                //Describe
                iDesc = this.GetAttrValueToInt(iID, "Desc");
                // Requires m_stringCSV on the CSVLoadMgr instance to be set and filled when this
                // runs; the Desc number is only a key into it.
                itemInfo.m_strDesc = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(iDesc);

                //BigIconName
                itemInfo.m_strBigIcon = this.GetAttrValue(strID, "BigIconName");

                // SmallIconName
                itemInfo.m_strSmallIcon = this.GetAttrValue(strID, "SmallIconName");

                //position
                itemInfo.m_showPosition = this.GetAttrValue(strID, "ShowPosition");

                //ItemName
                iName = this.GetAttrValueToInt(iID, "ItemName");
                itemInfo.m_strItemName = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(iName);

                // 将结构体作为项目加入到字典中
                this.m_dicItem.Add(iItemID, itemInfo);
            }

        }

        /// <summary>
        /// Each getter checks ContainsKey first, so an unknown ID returns an empty string instead
        /// of throwing.
        /// </summary>
        public string GetUIName(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return string.Empty;
            }
            return m_dicItem[iItemID].m_strNameUI;
        }
        public string GetDesc(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return string.Empty;
            }

            return m_dicItem[iItemID].m_strDesc;
        }

        public string GetIconName(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return string.Empty;
            }

            return m_dicItem[iItemID].m_strBigIcon;
        }
        public string GetSmallIconName(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return string.Empty;
            }

            return m_dicItem[iItemID].m_strSmallIcon;
        }

        public string GetItemName(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return string.Empty;
            }

            return m_dicItem[iItemID].m_strItemName;
        }
        public float GetSellPrice(int iItemID)
        {
            if (!m_dicItem.ContainsKey(iItemID))
            {
                return 0f;
            }

            return m_dicItem[iItemID].m_fSell;
        }
        #endregion
    }
}
