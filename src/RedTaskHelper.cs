/*
 * Static helpers over gameInfo's current user, covering the month card and the red-task stages.
 * The three stage methods compare the same redTaskPoint against redTaskInfoList, whose value
 * fields are cumulative thresholds in rising order.
 */
using System;
using System.Collections.Generic;
using Defines;

public class RedTaskHelper
{
	public RedTaskHelper()
	{
	}

	public static string[] RedPackNameList = { "普通红包", "非凡红包", "至尊红包" };

	// 是否是月卡过期
	public static bool GetIsMonthVIPExpired ()
	{
        long expiredTime = gameInfo.getInstance().UserSelf.monthCardExpiredTime;
        // Converts UTC ticks to Unix seconds: 621355968000000000 is the tick count of the Unix
        // epoch, and 10,000,000 ticks make one second.
        long curTime = (System.DateTime.UtcNow.ToUniversalTime().Ticks - 621355968000000000) / 10000000;

		// Zero means there is no card, and an expiry equal to the current second already counts as
		// expired.
		return (expiredTime == 0 || !(expiredTime > curTime));
	}

	// 获取红包阶段索引
	public static int GetCurRedTaskIdx ()
	{
		gameInfo info = gameInfo.getInstance();
		List<RedTaskInfo> list = info.redTaskInfoList;
		if (list == null || list.Count == 0) {				
			return 0;
		}

		long taskPoint = gameInfo.getInstance().UserSelf.redTaskPoint;
		int curTaskIdx = 0;
		// Reads exactly three entries, so the list needs at least three. With thresholds 100, 300
		// and 600, a user with 150 points gets 1, and 2 once every threshold is reached.
		for (int i = 0; i < 3; ++i) {
			curTaskIdx = i;
			if (list[i].value > taskPoint) {
				break;
			}
		}

		return curTaskIdx;
	}

	// 获取红包已完成阶段索引(就是已领取阶段索引)
	public static int GetRedTaskFinishIdx ()
	{
		gameInfo info = gameInfo.getInstance();
		List<RedTaskInfo> list = info.redTaskInfoList;
		if (list == null || list.Count == 0) {				
			return 0;
		}
		
		long taskPoint = gameInfo.getInstance().UserSelf.redTaskPoint;
		// Returns the highest stage whose threshold is met, or -1 when none is, though an empty
		// list returns 0. With thresholds 100, 300 and 600, 150 points gives 0 and 50 points gives
		// -1.
		int finishIdx = -1;
		for (int i = 2; i >= 0; --i) {
			if (taskPoint >= list[i].value) {
				finishIdx = i;
				break;
			}
		}

		return finishIdx;
	}

	public static RedTaskInfoStat GetRedTaskStat ()
	{
		RedTaskInfoStat data = new RedTaskInfoStat();

		gameInfo info = gameInfo.getInstance();
		List<RedTaskInfo> list = info.redTaskInfoList;
		if (list == null || list.Count == 0) {				
			return data;
		}

		long taskPoint = gameInfo.getInstance().UserSelf.redTaskPoint;
		int curTaskIdx = 0;
		for (int i = 0; i < list.Count; ++i) {
			curTaskIdx = i;
			if (list[i].value > taskPoint) {
				break;
			}
		}

		data.taskIdx = curTaskIdx;
		// With thresholds 100, 300 and 600 and 150 points, the result is stage 1 with total 200
		// and current 50. At 700 points the stage stays 2, and the current 400 is clamped to the
		// total of 300.
		if (data.taskIdx > 0)
		{
			data.totalPoint = list[data.taskIdx].value - list[data.taskIdx - 1].value;
			data.curPoint = taskPoint - list[data.taskIdx - 1].value;
		}
		else
		{
			data.totalPoint = list[data.taskIdx].value;
			data.curPoint = taskPoint;
		}
		data.curPoint = data.curPoint > data.totalPoint ? data.totalPoint : data.curPoint;

		return data;
	}
}
