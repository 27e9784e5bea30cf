/*
 * Reads background, title and button picture names into m_dicPayInfo. Each row is keyed by its id
 * column rather than by the row ID used to read it. postProcess must have run before the three
 * Get…Pic methods return anything, and each returns an empty string when the key is absent. The
 * dictionary is private, so those methods are the only way to read it.
 */
using System;
using System.Collections.Generic;

namespace config
{
    /// <summary>
    /// PayInfo 数据类
    /// </summary>
    public class PayInfo
    {
        public string m_strBgPic = string.Empty;
        public string m_strTitlePic = string.Empty;
        public string m_strButtonPic = string.Empty;
    }

    /// <summary>
    /// PayInfo.csv 文件的解析类
    /// </summary>
    public class PayInfoCsv : csvloader
    {

        #region Constructor        
        public PayInfoCsv() { }        
        /// <summary>
        /// PayInfo.csvloader 构造函数
        /// </summary>
        /// <param name="fileName"></param>
        public PayInfoCsv(string fileName) : base(fileName, true, false) { }

        #endregion

        #region Methods

        /// <summary>
        /// 根据ID返回PayInfo CSV中的数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="val">属性名</param>
        /// <returns></returns>
        public string GetAttrValue(string id, string val)
        {
            // An empty ID or column name returns empty without reading; a non-numeric ID throws
            // from int.Parse.
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        /// <summary>
        /// 根据ID返回PayInfo CSV中的数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="val">属性名</param>
        /// <returns></returns>
        public int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);
            
            // An empty cell becomes 0; any other non-integer text throws.
            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }

        /// <summary>
        /// 对CSV文件进行一些后处理
        /// </summary>
        protected override void postProcess()
        {
            PayInfo payInfo;
            
            int iValue;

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

                // Parsed only to read this row's columns. The key stored is the id column read
                // below, where an empty cell gives 0. A repeated value, such as two rows with an
                // empty id, makes Add throw.
                int iID = int.Parse(strID);                    

                // 创建新的结构体，用于保存一行数据内容
                payInfo = new PayInfo();
                
                // Names are kept as read, with no check that they are non-empty.
                payInfo.m_strBgPic = this.GetAttrValue(strID, "bgPic");
                payInfo.m_strTitlePic = this.GetAttrValue(strID, "titlePic");
                payInfo.m_strButtonPic = this.GetAttrValue(strID, "btPic");
                

                 // //Id
                iValue = this.GetAttrValueToInt(iID, "id");

                // 将结构体作为项目加入到字典中
                this.m_dicPayInfo.Add(iValue, payInfo);

            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// 根据枚举类型得到对应的背景图片名称
        /// </summary>
        public string GetBgPic(int iType)
        {
            // Looks up by the id column value. For example, a row whose id cell is 3 is found with
            // GetBgPic(3), whatever its row ID.
            if (this.m_dicPayInfo.ContainsKey(iType))
            {
                return this.m_dicPayInfo[iType].m_strBgPic;
            }
            else
            {
                // A missing key returns empty rather than null, so callers can compare the result
                // to string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据枚举类型得到标题图片名称
        /// </summary>
        public string GetTitlePic(int iType)
        {
            if (this.m_dicPayInfo.ContainsKey(iType))
            {
                return this.m_dicPayInfo[iType].m_strTitlePic;
            }

            return string.Empty;
        }

        /// <summary>
        /// 根据枚举类型得到购买按钮图片名称
        /// </summary>
        public string GetButtonPic(int iType)
        {
            if (this.m_dicPayInfo.ContainsKey(iType))
            {
                return this.m_dicPayInfo[iType].m_strButtonPic;
            }

            return string.Empty;
        }

        #endregion

        #region Attribute

        private Dictionary<int, PayInfo> m_dicPayInfo = new Dictionary<int, PayInfo>();

        #endregion
    }
}
