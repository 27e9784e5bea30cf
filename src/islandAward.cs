/*
 * Award record that pairs the inherited id with a coin count set at construction.
 */
using UnityEngine;

public class islandAward : baseAward
{
    private int mCoinNum;

    public islandAward(int id, int coinNum)
    {
        mId = id;
        mCoinNum = coinNum;
    }

    public int CoinNum {
        get { return mCoinNum; }
    }
}
