/*
 * Loads weapon rows into Dict keyed by the ServerIndex column, not by the row ID used to read
 * them. postProcess reads a row only when its ID cell is non-empty. It parses most columns as
 * integers, reading an empty cell as 0, and keeps BatteryPos, BatteryScale, IconName and NamePic
 * as text. ReturnCsvStructstrContent maps a ServerIndex back to the ID column.
 */
using UnityEngine;
using System.Collections.Generic;
namespace config
{
    #region WeaponInfoStruct
    public class WeaponInfoStruct 
    {
        public int ID = 0;
        /// <summary>
        /// Used as the Dict key. Two rows with the same value, or two rows with an empty cell (both
        /// read as 0), make Add throw.
        /// </summary>
        public int ServerIndex = 0;
        public int Name = 0;
        public int BulletRelativeMuzzlePos = 0;
        public int BulletBaseSpeed = 0;
        public int fireRate = 0;
        public int fishnetSize = 0;
        public int BombSize = 0;
        public int Price = 0;
        public int desc = 0;
        /// <summary>
        /// Stored as raw text; nothing here splits or parses it.
        /// </summary>
        public string BatteryPos;
        public string BatteryScale;
        public int LevelOffset = 0;
        public int originalvalue = 0;
        public string iconName;
        public string namePic;

    }
    #endregion
    public class WeaponInfoCsv : csvloader
    {
        #region Constructor
        public Dictionary<int,WeaponInfoStruct> Dict = new Dictionary<int,WeaponInfoStruct>();
        public WeaponInfoCsv()
        {

        }
        public WeaponInfoCsv(string fileName) : base(fileName, true, false) { }

        public void PreCsvLoad()
        {
            WeaponInfoCsv wfc = new WeaponInfoCsv("WeaponInfo");
        }

        /// <summary>
        /// Takes a ServerIndex, since that is the key; an unknown one throws KeyNotFoundException.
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

            // Only an empty cell gives 0; other non-integer text throws out of postProcess.
            return strVal != string.Empty ? int.Parse(strVal) : 0;
        }


        protected override void postProcess()
        {
            // Starts at row 2, so rows 0 and 1 never become weapons.
            for (int i = 2; i < this.RowCount; i++)
            {

                // 取出每一行的第一列数据，作为ID号码
                string strID = this[i, row_id];

                // 如果为空则不做处理
                if (strID.Equals(string.Empty))
                {
                    continue;
                }


                // Used only to read this row's columns. For example, a row with ID 5 and
                // ServerIndex 12 is stored under key 12.
                int iID = int.Parse(strID);

                //创建新的结构体，用于保存一行数据内容
                //依次取出每一个属性的数据，放入到新创建的结构体中
                WeaponInfoStruct gb = new WeaponInfoStruct();
                gb.ID = this.GetAttrValueToInt(iID, "ID");
                gb.ServerIndex = this.GetAttrValueToInt(iID, "ServerIndex");
                gb.Name = this.GetAttrValueToInt(iID, "Name");
                gb.BulletRelativeMuzzlePos = this.GetAttrValueToInt(iID, "BulletRelativeMuzzlePos");
                gb.BulletBaseSpeed = this.GetAttrValueToInt(iID, "BulletBaseSpeed");
                gb.fireRate = this.GetAttrValueToInt(iID, "fireRate");
                gb.fishnetSize = this.GetAttrValueToInt(iID, "fishnetSize");
                gb.BombSize = this.GetAttrValueToInt(iID, "BombSize");
                gb.Price = this.GetAttrValueToInt(iID, "Price");
                gb.desc = this.GetAttrValueToInt(iID, "desc");
                gb.BatteryPos = this.GetAttrValue(strID, "BatteryPos");
                gb.BatteryScale = this.GetAttrValue(strID, "BatteryScale");
                gb.LevelOffset = this.GetAttrValueToInt(iID, "LevelOffset");
                gb.originalvalue = this.GetAttrValueToInt(iID, "originalvalue");
                gb.iconName = this.GetAttrValue(strID, "IconName");
                gb.namePic = this.GetAttrValue(strID, "NamePic");

                //将结构体作为项目加入到字典中
                this.Dict.Add(gb.ServerIndex, gb);
            }
        }
        #endregion
    }
}
