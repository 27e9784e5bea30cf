/*
 * Holds each bullet's cost by id until the server answers for that bullet, then sets the player's
 * coins from the server's figure.
 */
using System.Collections.Generic;

/// <summary>
/// 已发出但服务器未确认的炮弹花费: 应答到达时按服务器金币加上仍未确认的花费校正自己的金币
/// </summary>
public class BulletIDHelper : Singleton<BulletIDHelper>
{
	private Dictionary<int, int> _costs = new Dictionary<int, int>();

	public void AddInfo(int bulletId, int cost)
	{
		_costs[bulletId] = cost;
	}

	// 进入桌子时清空: 上一桌未确认的花费不再算
	public void Clear()
	{
		_costs.Clear();
	}

	public void RemoveInfo(int bulletId, long gold)
	{
		// Example: with {1:10, 2:20} pending, an answer for bullet 1 with gold 500 leaves 20
		// pending, so coins become 480; an unknown id changes nothing.
		if (!_costs.Remove(bulletId))
			return;
		long pending = 0;
		foreach (int cost in _costs.Values)
			pending += cost;
		if (gameInfo.getInstance().UserSelf != null)
			gameInfo.getInstance().UserSelf.CoinCount = gold - pending;
	}
}
