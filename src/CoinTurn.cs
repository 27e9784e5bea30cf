//金币动画转换

using UnityEngine;
using System.Collections.Generic;

public class CoinTurnCsvStruct
{
	public int id;
    public int baseNum;
    public int aniCount;
}

/// <summary>
/// Loader for the coin animation table; postProcess fills _dic keyed by the row id, and GetAniCount
/// reads from it.
/// </summary>
public class CoinTurnCsv : config.csvloader
{
	private Dictionary<int, CoinTurnCsvStruct> _dic = new Dictionary<int, CoinTurnCsvStruct>();
	
	public CoinTurnCsv(string fileName) : base (fileName, true, false)
	{
	}

	/// <summary>
	/// Throws KeyNotFoundException when id has no row, so only ids present in the table may be
	/// passed.
	/// </summary>
	public int GetAniCount(int id)
	{
		return _dic[id].aniCount;
	}

	/// <summary>
	/// An empty cell reads as 0; any other text must be an integer or int.Parse throws.
	/// </summary>
	private int GetAttrValueToInt(int id, string val)
	{	
		string str = GetFiledData(id, val);
		return str != string.Empty ? int.Parse(str) : 0;
	}

	protected override void postProcess()
	{	
		// Starts at row index 2, so the first two rows never become entries; rows with an empty id
		// cell are skipped, and a repeated id makes Add throw.
		for (int i = 2; i < RowCount; i++)
		{
			string idStr = this[i, row_id];
			if (idStr.Equals(System.String.Empty))
			{
				continue;
			}
			else
			{
                        int id = int.Parse(idStr);
                        CoinTurnCsvStruct entry = new CoinTurnCsvStruct();
                        entry.baseNum = GetAttrValueToInt(id, "baseNum");
                        entry.aniCount = GetAttrValueToInt(id, "aniCount");
                        _dic.Add(id, entry);
                    }
		}
	}
}
