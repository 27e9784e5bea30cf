/*
 * Looks up rows in the loaded CSV tables and opens or closes the pay and reward panels. Every
 * table lookup goes through the CSVLoadMgr singleton, so its tables must already be loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using config;

public static class FishUtil
{
    // Fish types 0..3 are the little fish (Defines.FishPrefabDefine); props are laid out after them.
    public const int littleFishNum = 4;

    // The tip text of error code n is string ErrorStringBase + n.
    private const int ErrorStringBase = 1600;

    public static WeaponInfoStruct GetWeaponInfoById(int id)
    {
        return Singleton<CSVLoadMgr>.Instance.m_WeaponInfoCsv.Dict[id];
    }

    // Defines.SpecialBatteryType: chaoneng 21, zuantou 22.
    public static bool IsSpecialBattery(int type)
    {
        return type == Defines.SpecialBatteryType.chaoneng || type == Defines.SpecialBatteryType.zuantou;
    }

    // Defines.PropType: bomb_putong 41 .. bomb_qicai 45.
    public static bool IsBombProp(int type)
    {
        return type >= Defines.PropType.bomb_putong && type <= Defines.PropType.bomb_qicai;
    }

    // The special batteries follow the six normal ones in the prefab and sound arrays: 21 -> 6, 22 -> 7.
    public static int ChangeSpecialBatteryIndex(int type)
    {
        return type - 15;
    }

    public static string LoadStringCsvFromDict(int id)
    {
        return Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(id);
    }

    public static string FindErrorContentFromErrorType(Defines.LOCAL_ERROR_CODE errorCode)
    {
        // Example: EC_Login_2 has value 2, so its text is string 1602.
        return LoadStringCsvFromDict(ErrorStringBase + (int)errorCode);
    }

    public static List<int> FindInstructFormType(InstructTypeE type)
    {
        List<int> ids = new List<int>();
        // Scans every instruct row; ids come out in the table's enumeration order.
        foreach (KeyValuePair<int, InstructCsvStruct> kv in Singleton<CSVLoadMgr>.Instance.m_instructCSV.Dict)
        {
            if (kv.Value.type == type)
            {
                ids.Add(kv.Key);
            }
        }
        return ids;
    }

    public static InstructCsvStruct FindInstructFormId(int id)
    {
        InstructCsvStruct info;
        // A missing id leaves info at its default, which is returned.
        Singleton<CSVLoadMgr>.Instance.m_instructCSV.Dict.TryGetValue(id, out info);
        return info;
    }

    private static UpgradeAwardsStruct FindUpgradeAward(int level)
    {
        // Linear scan for the first row whose LevelNum matches; null when none does.
        foreach (UpgradeAwardsStruct award in Singleton<CSVLoadMgr>.Instance.m_upgradeAwardCSV.Dict.Values)
        {
            if (award.LevelNum == level)
            {
                return award;
            }
        }
        return null;
    }

    public static int GetReAwardNumberFromLevel(int level)
    {
        UpgradeAwardsStruct award = FindUpgradeAward(level);
        // A level with no row gives 0, as it also does in FindTypeFormLevel.
        return award != null ? award.ReAwardsNumber : 0;
    }

    public static int FindTypeFormLevel(int level)
    {
        UpgradeAwardsStruct award = FindUpgradeAward(level);
        return award != null ? award.type : 0;
    }

    // "x:y:z" with the given separator.
    public static Vector3 StrToVector3(string str, char separator)
    {
        // Needs at least three parts; any extra parts are ignored.
        string[] parts = str.Split(separator);
        // The invariant culture keeps '.' as the decimal point, so "1.5:2:3" reads the same under
        // any locale.
        System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
        return new Vector3(float.Parse(parts[0], c), float.Parse(parts[1], c), float.Parse(parts[2], c));
    }

    // 打开充值: 先向服务器要充值列表, 回应到达后面板显示
    public static void OpenCharge()
    {
        Panel_Pay.Instance.Show();
    }

    // 关闭已打开的充值面板
    public static void CloseCharge()
    {
        Component pay = Singleton<UIMgr>.Instance.FindPanel("Panel_Pay");
        // Acts only on a panel that is found and active; otherwise nothing happens.
        if (pay != null && pay.gameObject.activeSelf)
        {
            ((Panel_Pay)pay).SetVisible(false);
        }
    }

    // 领奖面板显示所得的第一项奖励 (道具图标与数量)
    public static void OpenGetRewardPanel(List<protos.FishNet.FishTaskReward> rewards)
    {
        // Null or empty lists show nothing; otherwise only the first reward is shown, however many
        // there are.
        if (rewards == null || rewards.Count == 0)
        {
            return;
        }
        BombRewardUI.Instance.RefreshDlg(rewards[0].rewardType, rewards[0].rewardNum);
        BombRewardUI.Instance.ShowDlg();
    }
}
