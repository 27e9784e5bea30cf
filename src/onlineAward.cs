/// <summary>
/// Award record that holds the inherited id and a level byte.
/// </summary>
public class onlineAward : baseAward
{
    private byte mLevel;

    public onlineAward(int id, byte level)
    {
        mId = id;
        mLevel = level;
    }

    public byte Level
    {
        get { return mLevel; }
    }
}
