/*
 * Loads VIP rows into Dict, keying each entry by its row position rather than its ID cell.
 * postProcess reads the integer and text columns of each row. ReturnCsvStructstrContent returns
 * the stored id column for a key.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region VipStruct
    [System.Serializable]
    public class VipStruct 
    {
        public int id = 0;
        public string name;
        public int content = 0;
        public int price = 0;
        public string iconName;
        public int yesorno = 0;

    }
    #endregion
    public class VipCsv : csvloader
    {
        #region Constructor
        public Dictionary<int,VipStruct> Dict = new Dictionary<int, VipStruct>();
        public VipCsv()
        {

        }
        public VipCsv(string fileName) : base(fileName, true, false) { }

        public int ReturnCsvStructstrContent(int id)
        {
            // Indexes Dict directly, so an absent key throws KeyNotFoundException.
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

        public int GetAttrValueToInt(int id, string val)
        {
            string strVal = this.GetFiledData(id, val);

            // Only an empty cell becomes 0; other non-integer text throws out of postProcess.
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


                // Used only to read this row's columns; the key is i - 1. So row 2 becomes key 1
                // and row 3 key 2, and a skipped empty-ID row leaves its key unused; for example,
                // key 2 is missing when row 3 is empty.
                int iID = int.Parse(strID);

                //创建新的结构体，用于保存一行数据内容
                VipStruct gb = new VipStruct();

                //依次取出每一个属性的数据，放入到新创建的结构体中
                gb.id = this.GetAttrValueToInt(iID, "id");
                gb.name = this.GetAttrValue(strID, "name");
                gb.content = this.GetAttrValueToInt(iID, "content");
                gb.price = this.GetAttrValueToInt(iID, "price");
                gb.iconName = this.GetAttrValue(strID, "iconName");
                gb.yesorno = this.GetAttrValueToInt(iID, "yesorno");

                //将结构体作为项目加入到字典中
                this.Dict.Add(i - 1, gb);
            }
        }
        #endregion
    }
}
