/*
 * Turns the rows of a table loaded by the csvloader base into InstructCsvStruct entries, keyed by
 * each row's ID. postProcess walks the rows from index 2 and skips any row whose ID cell is empty.
 * It fills Dict through two helpers: one returns raw text and the other parses integers, reading
 * an empty cell as 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace config
{
    public class InstructCsvStruct
    {
        /// <summary>
        /// Cast from the integer in the type column, so an empty cell gives (InstructTypeE)0.
        /// </summary>
        public InstructTypeE type;
        public int mName;
        public int descrition;
        public string spName = string.Empty;
        public string multiplyingPower = string.Empty;
    }

    public class InstructCsv : csvloader
    {
        public Dictionary<int, InstructCsvStruct> Dict = new Dictionary<int, InstructCsvStruct>();

        public InstructCsv(string fileName):base(fileName, true, false)
        {

        }

        private string GetAttrValue(string id, string val)
        {
            // Returns empty for an empty ID or column name; a non-numeric ID makes int.Parse
            // throw.
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        private int GetAttrValueToInt(int id, string val)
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


                int iID = int.Parse(strID);

                InstructCsvStruct dict = new InstructCsvStruct();

                dict.type = (InstructTypeE)GetAttrValueToInt(iID, "type");                
                dict.mName = GetAttrValueToInt(iID, "Name");
                dict.spName = GetAttrValue(strID, "spName");
                dict.multiplyingPower = GetAttrValue(strID, "multiplyingPower");

                dict.descrition = GetAttrValueToInt(iID, "descrition");

                // Dictionary.Add throws on a repeated ID, so each row ID must be unique.
                this.Dict.Add(iID, dict);
            }
        }
    }
}
