using config;

public class HawkResource : Singleton<HawkResource>
{
    // The WeaponFocus row of a weapon level (its id is the level).
    public WeaponFocusStruct LoadWeaponFocus(int level)
    {
        return Singleton<CSVLoadMgr>.Instance.m_WeaponFocusCsv.Dict[level];
    }
}
