/*
 * Maps each row ID to a SuperWeaponStruct holding the ID and ItemID columns as integers.
 * postProcess fills Dict from row 2 on, skipping empty ID cells. ReturnCsvStructstrContent returns
 * the ItemID for a row ID.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region SuperWeaponStruct
    [System.Serializable]
    public class SuperWeaponStruct 
    {
        public int ID = 0;
        /// <summary>
        /// Zero when the ItemID cell is empty.
        /// </summary>
        public int ItemID = 0;

    }
    #endregion
    public class SuperWeaponCsv : csvloader
    {
        #region Constructor
        public Dictionary<int,SuperWeaponStruct> Dict = new Dictionary<int,SuperWeaponStruct>();
        public SuperWeaponCsv()
        {

        }
        public SuperWeaponCsv(string fileName) : base(fileName, true, false) { }

        #endregion

        /// <summary>
        /// Indexes Dict directly, so an ID with no row throws KeyNotFoundException.
        /// </summary>
        public int ReturnCsvStructstrContent(int id)
        {
            return Dict[id].ItemID;
        }

        #region Methods
        /// <summary>
        /// Returns empty for an empty ID or column name without reading; a non-numeric ID makes
        /// int.Parse throw.
        /// </summary>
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

            // An empty cell gives 0; other non-integer text throws.
            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }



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


                // A non-numeric ID throws, and a repeated ID makes Dict.Add throw.
                int iID = int.Parse(strID);

                //创建新的结构体，用于保存一行数据内容
                SuperWeaponStruct st = new SuperWeaponStruct();
                //依次取出每一个属性的数据，放入到新创建的结构体中
                st.ID = this.GetAttrValueToInt(iID, "ID");
               
                st.ItemID = this.GetAttrValueToInt(iID, "ItemID");

                //将结构体作为项目加入到字典中
                this.Dict.Add(iID, st);

                
            }
        }
        #endregion
    }
}
