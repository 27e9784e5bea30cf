/*
 * Loads the common-expression table into Dict, one CommonExpressionsStruct per row keyed by that
 * row's id, with the ID and CommonExpressionsID columns read as integers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class CommonExpressionsStruct
{
    public int ID;
    public int CommonExpressionsID; //专享表情袋ID
}

//常用表情
public class CommonExpressionsCsv : config.csvloader
{
    #region 表数据
    //字典表
    public Dictionary<int, CommonExpressionsStruct> Dict = new Dictionary<int, CommonExpressionsStruct>();

    public CommonExpressionsCsv() { }

    public CommonExpressionsCsv(string fileName) : base(fileName, true, false)
    {
    }

    /// <summary>
    /// Returns an empty string when either argument is empty; otherwise id must be an integer
    /// string or int.Parse throws.
    /// </summary>
    public string GetAttrValue(string id, string val)
    {
        if (id == string.Empty || val == string.Empty)
        {
            return string.Empty;
        }
        return GetFiledData(int.Parse(id), val);
    }

    /// <summary>
    /// An empty cell reads as 0; any other text must parse as an integer.
    /// </summary>
    public int GetAttrValueToInt(int id, string val)
    {
        string str = GetFiledData(id, val);
        return str != string.Empty ? int.Parse(str) : 0;
    }

    #endregion

    protected override void postProcess()
    {
        // Rows before index 2 and rows whose id cell is empty produce no entry; a repeated id
        // makes Dict.Add throw.
        for (int i = 2; i < RowCount; i++)
        {
            string idStr = this[i, row_id];
            if (idStr.Equals(System.String.Empty))
            {
                continue;
            }
            else
            {
                int id = int.Parse(idStr);
                CommonExpressionsStruct gsp = new CommonExpressionsStruct();
                // ID comes from its own column, so it can differ from the row id used as the
                // dictionary key.
                gsp.ID = GetAttrValueToInt(id, "ID");
                gsp.CommonExpressionsID = GetAttrValueToInt(id, "CommonExpressionsID");
                Dict.Add(id, gsp);
            }
        }
    }
}
