/*
 * Checks that the CSV-backed config tables load from their shipped files and read back expected
 * cells through CSVLoadMgr's tables and the FishUtil and HawkResource lookups. Each test first
 * runs PreCsvLoad on the shared CSVLoadMgr singleton, so the tables are filled before any lookup.
 * The first test also writes a small decimals file to show that float cells read the same under a
 * comma-decimal culture. The second shows that an empty cell, an absent id or an absent column
 * reads as zero, an empty string or null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using config;
using Defines;
using LuaFramework;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Calling PreCsvLoad on every use keeps a test from depending on another having loaded the
    /// tables first; the same singleton it filled is returned.
    /// </summary>
    static CSVLoadMgr Load()
    {
        Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
        return Singleton<CSVLoadMgr>.Instance;
    }

    [Fact]
    public void EveryTableLoadsItsShippedFile()
    {
        CSVLoadMgr m = Load();
        Assert.Equal("最低充值金额为{0}元", m.m_stringCSV.GetString(7004));
        Assert.Equal("Sound/long", m.m_MusicCsv.GetString(1038));
        Assert.Equal(4, FishUtil.FindTypeFormLevel(3));
        Assert.Equal(10, FishUtil.GetReAwardNumberFromLevel(3));
        Assert.Equal(new List<int> { 4, 5, 6 }, FishUtil.FindInstructFormType(InstructTypeE.Weapon));
        Assert.Equal("propIcon2", FishUtil.FindInstructFormId(7).spName);
        Assert.Equal("icon_jinbi", m.m_lotteryCsv.Dict[1].SpriteName);
        Assert.Equal(10, m.m_sceneryRequireLevelCsv.Dict[2].level);
        WeaponInfoStruct drill = FishUtil.GetWeaponInfoById(22);
        Assert.Equal(120, drill.BombSize);
        Assert.Equal(Vector3.one, FishUtil.StrToVector3(drill.BatteryScale, ':'));
        Assert.Equal(40, Singleton<HawkResource>.Instance.LoadWeaponFocus(2).auto);
        Assert.Equal(30, m.m_GoodsCsv.Dict[1].price);
        Assert.Equal("月卡", m.m_VipCsv.Dict[1].name);
        Assert.Equal("黄金鱼雷", m.m_ItemCsv.GetItemName(43));
        Assert.Equal(22, m.m_SuperWeapon.ReturnCsvStructstrContent(2));
        Assert.Equal(102, m.m_CommonExpressionsCsv.Dict[2].CommonExpressionsID);
        Assert.Equal("bg_1_3", m.m_TollgateCSV.GetMaterial3Name(1, 3));
        Assert.Equal("pay_bg", m.m_PayCsv.GetBgPic(2));
        Assert.Equal("金币不足", FishUtil.FindErrorContentFromErrorType(LOCAL_ERROR_CODE.EC_Jinbi_NotEnough));

        // A decimal cell reads the same where the decimal separator is a comma.
        string file = Path.Combine(Resources.Root, "decimals.csv");
        // The file follows a table's layout: a row of column names, a row of their types, then one
        // row with ID 1 and ItemID 41, which is what LotteryCsv's Dict and ItemCsv's m_dicItem are
        // then keyed by below.
        File.WriteAllText(file, "ID,ItemID,probability,Sell\nint,int,float,float\n1,41,0.5,2.5\n");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE the decimal separator is a comma, so 0.5 and 2.5 come back as expected only
        // if these cells are read without the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(0.5f, new LotteryCsv("decimals").Dict[1].probability);
            Assert.Equal(2.5f, new ItemCsv("decimals").m_dicItem[41].m_fSell);
        }
        finally
        {
            // Restoring the culture and deleting the file in finally keeps a failed assertion from
            // leaving de-DE or the extra decimals file in place for later tests.
            CultureInfo.CurrentCulture = culture;
            File.Delete(file);
        }
    }

    [Fact]
    public void MissingCellIdAndColumnGiveEmpty()
    {
        CSVLoadMgr m = Load();
        // an empty cell: normal guns have no BombSize, and TollgateMat row 2 has no mat3 (BGEffect falls back to row 1)
        Assert.Equal(0, FishUtil.GetWeaponInfoById(0).BombSize);
        Assert.Equal("", m.m_TollgateCSV.GetMaterial3Name(2, 3));
        // an absent id
        Assert.Equal("", m.m_TollgateCSV.GetMaterial1Name(9, 1));
        Assert.Null(FishUtil.FindInstructFormId(99));
        Assert.Equal("", FishUtil.FindErrorContentFromErrorType(LOCAL_ERROR_CODE.EC_UNKNOWN));
        // an absent column
        Assert.Equal("", m.m_stringCSV.GetFiledData(1503, "nosuch"));
    }
}
