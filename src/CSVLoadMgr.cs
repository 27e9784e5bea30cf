/*
 * Keeps one shared loader per configuration table, so the rest of the game reads tables through
 * this singleton's public fields. PreCsvLoad builds every loader from its table name in one pass.
 * Until it has run, all the loader fields are null. After it has finished once, later calls return
 * at once.
 */
using UnityEngine;
using config;

public class CSVLoadMgr : Singleton<CSVLoadMgr>
{
	/// <summary>
	/// Set only after the last loader is built, so if any loader constructor throws, the flag stays
	/// false and a later PreCsvLoad call rebuilds all of them.
	/// </summary>
	bool bInit = false;

    public StringCsv m_stringCSV = null;
    public UpgradeAwardsCsv m_upgradeAwardCSV = null;
    public InstructCsv m_instructCSV = null;
    public LotteryCsv m_lotteryCsv = null;
    public SceneryRequireLevelCsv m_sceneryRequireLevelCsv = null;
    public WeaponInfoCsv m_WeaponInfoCsv = null;
    public WeaponFocusCsv m_WeaponFocusCsv = null;

    public GoodsCsv m_GoodsCsv = null;

    public VipCsv m_VipCsv = null;
    public ItemCsv m_ItemCsv = null;
    public SuperWeaponCsv m_SuperWeapon = null;
    public CommonExpressionsCsv m_CommonExpressionsCsv = null;
    public TollgateCSV m_TollgateCSV = null;

    public MusicCsv m_MusicCsv = null;

    public PayInfoCsv m_PayCsv = null;
    public void PreCsvLoad()
	{
        if (bInit)
            return;
        m_stringCSV = new StringCsv("string");
        m_upgradeAwardCSV = new UpgradeAwardsCsv("UpgradeAwards");
        m_instructCSV = new InstructCsv("csv_instructInfo");
        m_lotteryCsv = new LotteryCsv("Lottery");
        m_sceneryRequireLevelCsv = new SceneryRequireLevelCsv("csv_sceneryRequireLevel");
        m_WeaponInfoCsv = new WeaponInfoCsv("WeaponInfo");
        m_WeaponFocusCsv = new WeaponFocusCsv("WeaponFocus");

        m_GoodsCsv = new GoodsCsv("shop");

        m_VipCsv = new VipCsv("vip");
        m_ItemCsv = new ItemCsv("item");
        m_SuperWeapon = new SuperWeaponCsv("SuperWeapon");
        m_CommonExpressionsCsv = new CommonExpressionsCsv("CommonExpressions");
        m_TollgateCSV = new TollgateCSV("TollgateMat");

        m_MusicCsv = new MusicCsv("music");
        m_PayCsv = new PayInfoCsv("payInfo");
        bInit = true;
	}
}
