/*
 * Loads weapon focus rows into Dict keyed by row ID. postProcess reads each row with a non-empty
 * ID cell and keeps Level as text. It parses id, value, exp, accelerate, auto, cost and reward as
 * integers, where an empty cell gives 0. ReturnCsvStructstrContent returns the id column for a row
 * ID.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region WeaponFocusStruct
    public class WeaponFocusStruct 
    {
        public int id = 0;
        /// <summary>
        /// Text, not an integer; it is copied as read and never parsed.
        /// </summary>
        public string Level;
        public int value = 0;
        public int exp = 0;
        public int accelerate = 0;
        public int auto = 0;
        public int cost = 0;
        public int reward = 0;

    }
    #endregion
    public class WeaponFocusCsv : csvloader
    {
        #region Constructor
        public Dictionary<int,WeaponFocusStruct> Dict = new Dictionary<int,WeaponFocusStruct>();
        public WeaponFocusCsv()
        {

        }
        public WeaponFocusCsv(string fileName) : base(fileName, true, false) { }

        public void PreCsvLoad()
        {
            WeaponFocusCsv wfc = new WeaponFocusCsv("WeaponFocus");
        }

        /// <summary>
        /// Indexes Dict directly, so an unknown row ID throws KeyNotFoundException.
        /// </summary>
        public int ReturnCsvStructstrContent(int id)
        {
            return Dict[id].id;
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

        /// <summary>
        /// Only an empty cell maps to 0; a cell like "1.5" makes int.Parse throw.
        /// </summary>
        public int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }


        protected override void postProcess()
        {
            // Begins at row 2, so rows 0 and 1 are never stored.
            for (int i = 2; i < this.RowCount; i++)
            {

                // 取出每一行的第一列数据，作为ID号码
                string strID = this[i, row_id];

                // 如果为空则不做处理
                if (strID.Equals(string.Empty))
                {
                    continue;
                }


                // A non-numeric ID throws out of postProcess, and rows added before it stay in
                // Dict; a repeated ID makes Add throw.
                int iID = int.Parse(strID);

                //创建新的结构体，用于保存一行数据内容
                WeaponFocusStruct gb = new WeaponFocusStruct();

                //依次取出每一个属性的数据，放入到新创建的结构体中
                gb.id = this.GetAttrValueToInt(iID, "id");
                gb.Level = this.GetAttrValue(strID, "Level");
                gb.value = this.GetAttrValueToInt(iID, "value");
                gb.exp = this.GetAttrValueToInt(iID, "exp");
                gb.accelerate = this.GetAttrValueToInt(iID, "accelerate");
                gb.auto = this.GetAttrValueToInt(iID, "auto");
                gb.cost = this.GetAttrValueToInt(iID, "cost");
                gb.reward = this.GetAttrValueToInt(iID, "reward");

                //将结构体作为项目加入到字典中
                this.Dict.Add(iID, gb);
            }
        }
        #endregion
    }
}
