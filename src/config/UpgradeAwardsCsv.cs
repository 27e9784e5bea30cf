/*
 * Loads upgrade award rows into Dict keyed by row ID. It parses the lv, exp, type and num columns
 * as integers, reading empty cells as 0. ReturnCsvStructstrContent returns the level number for a
 * row ID.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region UpgradeAwardsStruct
    public class UpgradeAwardsStruct 
    {
        public int exp = 0;
        public int ReAwardsNumber = 0;
        /// <summary>
        /// LevelNum and type start at 1, but postProcess overwrites both, so an empty lv or type
        /// cell leaves 0, not 1.
        /// </summary>
        public int LevelNum = 1;
        public int type = 1;
    }
    #endregion
    public class UpgradeAwardsCsv : csvloader
    {
        #region Constructor
        public Dictionary<int,UpgradeAwardsStruct> Dict = new Dictionary<int,UpgradeAwardsStruct>();
        public UpgradeAwardsCsv()
        {

        }
        public UpgradeAwardsCsv(string fileName) : base(fileName, true, false) { }

        /// <summary>
        /// Indexes Dict directly, so an unknown ID throws KeyNotFoundException.
        /// </summary>
        public int ReturnCsvStructstrContent(int id)
        {
            return Dict[id].LevelNum;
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


        protected override void postProcess()
        {
            for (int i = 2; i < this.RowCount; i++)
            {

                // 取出每一行的第一列数据，作为ID号码
                string strID = this[i, row_id];

                // 如果为空则不做处理
                if (strID.Equals(string.Empty))
                {
                    continue;
                }


                // A non-numeric ID throws, and a repeated ID makes Dict.Add throw.
                int iID = int.Parse(strID);

                //创建新的结构体，用于保存一行数据内容
                //依次取出每一个属性的数据，放入到新创建的结构体中
                UpgradeAwardsStruct gb = new UpgradeAwardsStruct();
                // Column lv fills LevelNum and column num fills ReAwardsNumber, so the column
                // names differ from the field names.
                gb.LevelNum = this.GetAttrValueToInt(iID, "lv");
                gb.exp = this.GetAttrValueToInt(iID, "exp");
                gb.type = this.GetAttrValueToInt(iID, "type");

                gb.ReAwardsNumber = this.GetAttrValueToInt(iID, "num");

                //将结构体作为项目加入到字典中
                this.Dict.Add(iID, gb);
            }
        }
        #endregion
    }
}
