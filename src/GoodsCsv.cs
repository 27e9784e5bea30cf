/*
 * Loads the shop table and splits its rows by the plat column into two dictionaries. Rows with
 * plat 1 go to m_dicAnd, rows with plat 2 go to m_dicIos, and rows with any other plat value are
 * dropped. Each dictionary is keyed by a running index in table order rather than by the row's id,
 * so rows with plat 1, 2, 1 give m_dicAnd keys 0 and 1 and m_dicIos key 0. Dict and
 * ReturnCsvStructstrContent read only m_dicAnd.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class GoodsStruct
{
    public int id;                  //物品编号，编号1为玩家付的钱，编号2-11为赚玩家的钱
    public int name;
    public int addNum;              //货币类，为玩家加的数
    public int price;               //相应的钱
    public string iconName;
    public int smallType;
    public int bigType;
    public string nameUI;
    public int contentName;
    public int contentAddNum;
    public int isShow;              //拒绝项
}

public class GoodsCsv : config.csvloader
{
    public Dictionary<int, GoodsStruct> Dict
    {
        get
        {
            return m_dicAnd;
        }
    }

    public Dictionary<int, GoodsStruct> m_dicAnd = new Dictionary<int, GoodsStruct>();

    public Dictionary<int, GoodsStruct> m_dicIos = new Dictionary<int, GoodsStruct>();

    /// <summary>
    /// id is the running index into m_dicAnd, not a table id; the result is the id column of that
    /// entry, and an index past the last plat 1 row throws KeyNotFoundException.
    /// </summary>
    public int ReturnCsvStructstrContent(int id)
    {
        return m_dicAnd[id].id;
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

    public int GetAttrValueToInt(int id, string val)
    {
        string str = GetFiledData(id, val);
        return str != string.Empty ? int.Parse(str) : 0;
    }

    public GoodsCsv() { }

    public GoodsCsv(string fileName) : base(fileName, true, false)
    {
    }

    protected override void postProcess()
    {
        // Each counter grows only when a row lands in its own dictionary, so keys stay dense from
        // 0 and Add never meets a duplicate within one pass.
        int idand = 0;
        int idios = 0;

        for (int i = 2; i < RowCount; i++)
        {
            string idStr = this[i, row_id];
            if (idStr.Equals(System.String.Empty))
            {
                continue;
            }
            else
            {
                //初始化平台
                int id = int.Parse(idStr);
                GoodsStruct gsp = new GoodsStruct();
                //判断平台存到对应字典表中并生成对应ID
                int plat = GetAttrValueToInt(id, "plat");

                gsp.id = GetAttrValueToInt(id, "id");
                gsp.name = GetAttrValueToInt(id, "name");
                gsp.addNum = GetAttrValueToInt(id, "addNum");
                gsp.price = GetAttrValueToInt(id, "price");
                // Text columns are taken as raw cell text through GetAttrValue instead of being
                // parsed as integers.
                gsp.iconName = GetAttrValue(idStr, "iconName");
                gsp.smallType = GetAttrValueToInt(id, "smallType");
                gsp.bigType = GetAttrValueToInt(id, "bigType");
                gsp.nameUI = GetAttrValue(idStr, "nameUI");
                gsp.contentName = GetAttrValueToInt(id, "contentName");
                gsp.contentAddNum = GetAttrValueToInt(id, "contentAddNum");
                gsp.isShow = GetAttrValueToInt(id, "isShow");

                if (plat == 1)
                {
                    m_dicAnd.Add(idand, gsp);
                    idand++;
                }
                else if (plat == 2)
                {
                    m_dicIos.Add(idios, gsp);
                    idios++;
                }
            }
        }
    }
}
