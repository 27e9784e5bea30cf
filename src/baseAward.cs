/// <summary>
/// Common base for award records; it holds the id that subclass constructors set.
/// </summary>
public class baseAward
{
    protected int mId;

    public int Id
    {
        get { return mId; }
    }
}
