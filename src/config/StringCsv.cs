/*
 * Serves text by numeric ID. postProcess stores each row's desc column in Dict under its row ID,
 * and GetString looks it up. Rows start at index 2 and empty ID cells are skipped. Unknown IDs
 * give an empty string, and the string overload trims and parses its argument first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace config
{
    #region stringCsv
    public class StringCsv : csvloader
    {
        /// <summary>
        /// Field initializers run before the base constructor, so Dict already exists if base-class
        /// construction reaches postProcess.
        /// </summary>
        public Dictionary<int,string> Dict = new Dictionary<int,string>();

        #region Constructor        
        public StringCsv()
        {

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName"></param>
        public StringCsv(string fileName) : base(fileName, true, false) { }

        #endregion

        #region Interface

        /// <summary>
        /// 得到stirng
        /// </summary>
        /// <param name="iID"></param>
        /// <returns></returns>
        public string GetString(int id)
        {
            // The guarded lookup makes a missing ID return empty instead of throwing
            // KeyNotFoundException.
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

            // "7" and " 7 " both reach GetString(7), while "abc" or "  " make int.Parse throw.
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
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            // postProcess only calls this with IDs it has already parsed, so the int.Parse here
            // cannot fail for that caller.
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
                // This stores the desc text for the row.
                desc = GetAttrValue(strID, "desc");
                
                // Add throws when two rows share an ID.
                this.Dict.Add(iID, desc);
            }
        }

        #endregion
    }
    #endregion
}
