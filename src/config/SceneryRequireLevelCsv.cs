/*
 * Loads, for each row ID, a level number plus icon and levelRestrict text into Dict. postProcess
 * scans from row 2 and skips rows whose ID cell is empty. It parses level as an integer, reading
 * an empty cell as 0, and copies the two text columns as read. Both helpers are private, so Dict
 * is the only public view of the data.
 */
using System;
using System.Collections.Generic;

namespace config
{
    #region SceneryRequireLevelStruct
    /// <summary>
    /// SceneryRequireLevel 数据类
    /// </summary>
    public class SceneryRequireLevelStruct
    {
        /// <summary>
        /// Zero when the level cell is empty.
        /// </summary>
        public int level;
        public string icon = string.Empty;
        /// <summary>
        /// Kept as text, not parsed.
        /// </summary>
        public string levelRestrict = string.Empty;
    }

    /// <summary>
    /// SceneryRequireLevelCsv 文件的解析类
    /// </summary>
    public class SceneryRequireLevelCsv : csvloader
    {

        /// <summary>
        /// Keyed by row ID; filled only by postProcess and empty before it runs.
        /// </summary>
        public Dictionary<int, SceneryRequireLevelStruct> Dict = new Dictionary<int, SceneryRequireLevelStruct>();



        #region Constructor        
        /// <summary>
        /// SceneryRequireLevelCsv 构造函数
        /// </summary>
        /// <param name="fileName"></param>
        public SceneryRequireLevelCsv(string fileName) : base(fileName, true, false) { }

        #endregion

        #region Methods

        /// <summary>
        /// 根据ID返回SceneryRequireLevelStruct CSV中的数据
        /// </summary>
        /// <param name="iIndex">SceneryRequireLevelStruct ID</param>
        /// <param name="val">属性名</param>
        /// <returns></returns>
        private int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            // Only an empty cell maps to 0; text such as "5a" makes int.Parse throw.
            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }
        /// <summary>
        /// 根据ID返回SceneryRequireLevelStruct CSV中的数据
        /// </summary>
        /// <param name="iIndex">SceneryRequireLevelStruct ID</param>
        /// <param name="val">属性名</param>
        /// <returns></returns>
        private string GetAttrValue(string id, string val)
        {
            // Guards against an empty ID or column name; a non-numeric ID throws from int.Parse.
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        /// <summary>
        /// 对CSV文件进行一些后处理
        /// </summary>
        protected override void postProcess()
        {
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


                // A non-numeric ID throws out of postProcess, leaving the rows already added in
                // Dict.
                int iID = int.Parse(strID);

                
                    //创建新的结构体，用于保存一行数据内容
                    SceneryRequireLevelStruct st = new SceneryRequireLevelStruct();

                    //依次取出每一个属性的数据，放入到新创建的结构体中
                    //level
                    st.level = GetAttrValueToInt(iID, "level");


                    //icon
                    st.icon = GetAttrValue(strID, "icon");


                    //levelRestrict
                    st.levelRestrict = GetAttrValue(strID, "levelRestrict");

                    // A duplicate row ID makes Add throw.
                    this.Dict.Add(iID,st);

                
            }

        }
        #endregion
    }

    #endregion
}
