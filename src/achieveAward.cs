/// <summary>
/// Achievement award that carries the inherited id plus an achievement type and a level.
/// </summary>
public class achieveAward : baseAward
{
    private byte mAchieveType;
    private byte mLevel;

    public achieveAward(int id, byte type, byte level)
    {
        mId = id;
        mAchieveType = type;
        mLevel = level;
    }

    public byte AchieveType
    {
        get { return mAchieveType; }
    }

    public byte Level
    {
        get { return mLevel; }
    }

    /// <summary>
    /// Works as a Comparison for List.Sort: it returns -1, 1 or 0, so awards sort by ascending
    /// level.
    /// </summary>
    public static int compareByLevel(achieveAward t1, achieveAward t2)
    {
        if (t1.Level < t2.Level)
        {
            return -1;
        }
        else if (t1.Level > t2.Level)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
