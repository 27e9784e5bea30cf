/*
 * Maps each row ID to the text of its desc column and serves lookups by number or by numeric
 * string. postProcess fills Dict from row 2 on, skipping empty ID cells. GetString returns an
 * empty string for unknown IDs, and its string overload trims and parses the argument before doing
 * the same lookup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace config
{
    #region MusicCsv
    public class MusicCsv : csvloader
    {
        #region Constructor        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName"></param>
        public MusicCsv(string fileName) : base(fileName, true, false) { }

        #endregion

        #region Interface

        /// <summary>
        /// 得到stirng
        /// </summary>
        /// <param name="iID"></param>
        /// <returns></returns>
        public string GetString(int id)
        {
            // The ContainsKey guard makes a missing ID return empty instead of throwing.
            if (!Dict.ContainsKey(id))
            {
                return string.Empty;
            }

            return Dict[id];
        }

        public string GetString(string strID)
        {
            if (string.IsNullOrEmpty(strID))
            {
                return string.Empty;
            }

            // For example " 12 " becomes 12. A whitespace-only or non-numeric string passes the
            // null/empty check but then makes int.Parse throw.
            int id = int.Parse(strID.Trim());

            return GetString(id);
        }


        #endregion

        #region Methods

        /// <summary>
        /// 根据ID返回CSV中的数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected string GetAttrValue(string id, string val)
        {
            // A non-numeric id string makes int.Parse throw; postProcess only passes IDs it has
            // already parsed.
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        /// <summary>
		/// 根据ID返回CSV中的数据
		/// </summary>
		/// <param name="iIndex"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		protected int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }

        /// <summary>
        /// 对CSV文件进行一些后处理
        /// </summary>
        protected override void postProcess()
        {
            string desc = "";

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
                int iID = int.Parse(strID);

                desc = GetAttrValue(strID, "desc");      
                                
                // Every row with a non-empty ID is added, whatever its desc holds; a repeated ID
                // makes Add throw.
                this.Dict.Add(iID, desc);
            }
        }

        #endregion

        #region Attribute

        /// <summary>
        /// 字典
        /// </summary>
        public Dictionary<int, string> Dict = new Dictionary<int, string>();
        #endregion
    }
    #endregion
}
