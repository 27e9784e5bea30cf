/*
 * Stores untyped values under int keys in one dictionary, read and written through the indexer.
 */
using System.Collections.Generic;
using gameConfig;

/// <summary>
/// 配合网络发送大量参数
/// </summary>
public class Parameters
{
    private Dictionary<int, object> mTable = new Dictionary<int, object>();

    public Parameters()
    {

    }

    public object this[int key]
    {
        get
        {
            // A missing key reads as null instead of throwing, so it looks the same as a stored
            // null.
            if (mTable.ContainsKey(key)) {
                return mTable[key];
            }
            return null;
        }
        set
        {
            if (mTable.ContainsKey(key)) {
                mTable[key] = value;
            } else {
                mTable.Add(key, value);
            }
        }
    }
}
