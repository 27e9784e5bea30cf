/*
 * Loads lottery entries into Dict, keyed by each row's ID cell, and skips rows whose ID is empty.
 * Integer columns read an empty cell as 0. The probability column is read as an invariant-culture
 * float, and the two sprite names are kept as raw text.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region StrContentstruct
    [System.Serializable]
    public class LotteryStruct 
    {
        public int ID = 0;
        public int Name = 0;
        public int ContentNum = 0;
        public int ContentUnit = 0;
        public float probability = 0;
        public string SpriteName;
        public string textsprite;
        public int usable = 0;

    }
    #endregion
    public class LotteryCsv : csvloader
    {

        #region Constructor
        public Dictionary<int,LotteryStruct> Dict = new Dictionary<int,LotteryStruct>();
        public LotteryCsv()
        {

        }
        public LotteryCsv(string fileName) : base(fileName, true, false)
        {

        }

        /// <summary>
        /// Returns the ID column value of the entry stored under a row ID; that value can differ
        /// from the key, since postProcess never compares the two. Dict is indexed directly, so an
        /// unknown row ID throws KeyNotFoundException.
        /// </summary>
        public int ReturnCsvStructstrContent(int id)
        {
            return Dict[id].ID;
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

            // The invariant culture keeps "0.25" parsing as 0.25 whatever the device locale; an
            // empty cell gives 0f.
            return strVal != string.Empty ? float.Parse(strVal, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        }


        protected override void postProcess()
        {
            // Starts at row 2, so rows 0 and 1 never become entries.
            for (int i = 2; i < this.RowCount; i++)
            {

                // 取出每一行的第一列数据，作为ID号码
                string strID = this[i, row_id];

                // 如果为空则不做处理
                if (strID.Equals(string.Empty))
                {
                    continue;
                }

                // A non-numeric ID cell makes int.Parse throw out of postProcess, and a repeated
                // ID makes Dict.Add throw.
                int iID = int.Parse(strID);

                
                    //创建新的结构体，用于保存一行数据内容
                    LotteryStruct gb = new LotteryStruct();

                    //依次取出每一个属性的数据，放入到新创建的结构体中
                    gb.ID = this.GetAttrValueToInt(iID, "ID");
                    gb.Name = this.GetAttrValueToInt(iID, "Name");
                    gb.ContentNum = this.GetAttrValueToInt(iID, "ContentNum");
                    gb.ContentUnit = this.GetAttrValueToInt(iID, "ContentUnit");
                    gb.probability = this.GetAttrValueToFloat(iID, "probability");


                    gb.SpriteName = GetAttrValue(strID, "spriteName");
                    gb.textsprite = GetAttrValue(strID, "textsprite");

                    gb.usable = GetAttrValueToInt(iID, "usable");

                    //将结构体作为项目加入到字典中
                    this.Dict.Add(iID, gb);

                
            }

        }
        #endregion
    }
}
