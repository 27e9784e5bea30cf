/*
 * Static configuration tables for weapons, achievements, gun values, VIP multipliers, login and
 * online rewards, coin-drop visuals, group swim paths, and fish odds and speeds, all read by
 * index. AchievementData, WeaponInfoData and each Achievement's cells start as arrays of null
 * slots that must be filled before use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace gameConfig {
	[System.Serializable]
	public class WeaponStrengthInfo
	{
		public int cost;
		/// <summary>
		/// Each instance has its own five-slot array, never the caller's.
		/// </summary>
		public float[] attributeParam = new float[5];

		public WeaponStrengthInfo(float[] attributeParam, int cost)
		{
			// Copies exactly five values, so a shorter argument throws IndexOutOfRangeException
			// and entries past index 4 are dropped.
			for (int i = 0; i < 5; i++) {
				this.attributeParam [i] = attributeParam [i];
			}
			this.cost = cost;
		}
	}

	[System.Serializable]
	public class WeaponInfo
	{
		public WeaponStrengthInfo[] strengthInfo;
	}


	public class Achievement{
		public string name;
		public string describe;
		public AchievementCell[] cells = new AchievementCell[5];
	}

	public class AchievementCell
	{
		public int restrict;
		public int diamondAward;
		public AchievementCell(int restrict, int award)
		{
			this.restrict = restrict;
			this.diamondAward = award;
		}
	}

	public class GameData
	{
		/// <summary>
		/// 26 slots, each null until assigned.
		/// </summary>
		public static Achievement[] AchievementData = new Achievement[26];


		public static WeaponInfo[] WeaponInfoData = new WeaponInfo[5];

		public static int[] WeaponMinGunValue = { 5, 100, 50, 100, 100};

		/// <summary>
		/// Five identical rows of twelve values, as many rows as WeaponMinGunValue has entries.
		/// </summary>
		public static int[,] WeaponGunValue = {{5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999}, 
											   {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999}, 
											   {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999},
											   {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999},
											   {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999} };

		/// <summary>
		/// Two rows of four multipliers; column 0 is 1 in both rows, so multiplying by it leaves a
		/// value unchanged.
		/// </summary>
		public static float[,] vipPromote = {{1f, 1.2f, 1.5f, 2f}, {1f, 1f, 1.5f, 1.5f}};

		public static int[] loginAward = {500, 700, 900, 1200, 1500, 1800, 2500};
		
		/// <summary>
		/// Parallel with onlineAwardAmount; for example, index 2 pairs 480 with 500.
		/// </summary>
		public static int[] onlineAwardTime = {180, 300, 480, 600, 900};
		
		public static int[] onlineAwardAmount = {150, 300, 500, 700, 1000};	

		/// <summary>
		/// coinSize, coinNum and scoreSize each have 28 entries read at the same index, and the
		/// last four are zero in all three.
		/// </summary>
		public static float[] coinSize = {4f, 4.25f, 4.25f, 4.25f, 4.25f, 4.25f, 4.5f, 4.5f, 4.5f, 4.75f, 4.75f, 4.75f, 4.75f, 5f, 5f, 5f, 5.25f, 5.25f, 5.25f, 5.25f,  5.5f, 5.5f, 6f, 6f, 0f, 0f, 0f, 0f};
		public static int[] coinNum = {5, 5, 5, 5, 5, 6, 6, 6, 6, 8, 9, 9, 9, 9, 9, 9, 9, 10, 10, 12, 12, 16, 16, 18, 0, 0, 0, 0};
		public static float[] scoreSize = {6f, 6f, 6f, 6f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10.5f, 10.5f, 10.5f, 10.5f, 10.5f, 0f, 0f, 0f, 0f};

		/// <summary>
		/// 18 offsets with Y always 0, fewer than the 28 entries of the coin tables.
		/// </summary>
		public static Vector3[] coinPosition = {Vector3.zero, new Vector3(-1.8f, 0, -1f), new Vector3(-1.6f, 0, -0.8f), new Vector3(-1.3f, 0, -0.6f), new Vector3(-1.1f, 0, -0.4f), 
												new Vector3(-1, 0, -0.6f), Vector3.right, new Vector3(-0.6f, 0, -0.6f), new Vector3(-0.4f, 0, -0.3f), new Vector3(0, 0, -0.9f), 
												new Vector3(0.6f, 0, 0.3f), new Vector3(0.8f, 0, 0.6f), new Vector3(0.2f, 0, 0.6f), new Vector3(1.2f, 0, 0.8f), new Vector3(1.5f, 0, 1f), 
												new Vector3(1.5f, 0, 1.2f), new Vector3(1, 0, 1.4f), new Vector3(1.5f, 0, 1.6f)};
		
		public static float coinPopSpeed = 25f;
		
		public static float bulletY = 530f;
	}


    public struct PathInfo
    {
        public int pathIndex;
        public int stopAtStart;

        public PathInfo(int index, int stopInfo)
        {
            this.pathIndex = index;
            this.stopAtStart = stopInfo;
        }
    }

	/// <summary>
	/// table has only the keys 1 to 5, so any other group size makes its indexer throw
	/// KeyNotFoundException; for size 3, members take sub-paths 1, 2 and 3 with start steps 0, 1
	/// and 2.
	/// </summary>
	public struct GroupPathConfig
	{
		/// <summary>
		/// Group sizes 1 to 5: each member's sub-path (0 to 4) and its start step.
		/// </summary>
		public static Dictionary<int, PathInfo[]> table = new Dictionary<int, PathInfo[]>() {
			{1, new[] { new PathInfo(2, 0) }},
			{2, new[] { new PathInfo(1, 0), new PathInfo(3, 1) }},
			{3, new[] { new PathInfo(1, 0), new PathInfo(2, 1), new PathInfo(3, 2) }},
			{4, new[] { new PathInfo(0, 0), new PathInfo(1, 1), new PathInfo(3, 2), new PathInfo(4, 3) }},
			{5, new[] { new PathInfo(0, 0), new PathInfo(1, 1), new PathInfo(2, 2), new PathInfo(3, 3), new PathInfo(4, 4) }},
		};

		public static float[] waitTime = { 0.2f, 0.6f, 0.4f, 0.4f, 0.4f, 0.4f };
	}

    public struct FishData {
        /// <summary>
        /// fishOdds and fishSpeed are parallel arrays of 27 entries; readonly stops the arrays from
        /// being replaced but not their elements from being written.
        /// </summary>
        public static readonly int[] fishOdds = {2, 4, 6, 8, 10, 12, 16, 20, 26, 32, 38, 46, 54, 62, 70, 80, 90, 100, 120, 140, 160, 180, 200, 250, 5, 5, 5};
        public static readonly int[] fishSpeed = {12, 12, 12, 12, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24, 24};
    }
}
