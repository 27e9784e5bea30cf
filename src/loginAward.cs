/// <summary>
/// Login award that holds a day count and an award amount; constructing one also writes the day
/// count into Global.Instance.GLoginDays.
/// </summary>
public class loginAward : baseAward
{
    private byte mLastDays;
    private int mLoginAwardNum;

    public loginAward(int id, byte days, int awardNum)
    {
        mId = id;
        mLastDays = days;
        mLoginAwardNum = awardNum;
        Global.Instance.GLoginDays = days;
    }

    public byte LastDays {
        get { return mLastDays; }
    }

    public int LoginAwardNum
    {
        get { return mLoginAwardNum; }
    }
}
