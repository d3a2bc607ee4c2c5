/*
 * One leaderboard row. CompareTo orders rows by fans, highest first, so List.Sort puts the top fan
 * count at index 0.
 */
using UnityEngine;
using System;
using TabTale;

namespace Game
{
	public class GameRankItemData:IComparable
	{
		public int fans;
		public string name;
		public string headPath; 
		public bool mainRole;

		public int CompareTo (object obj)
		{
			int result = 0;
			try {
				GameRankItemData item = (GameRankItemData)obj;

				// Equal fan counts return 1, not 0.
				if (this.fans <= item.fans) {
					result = 1;
				} else if (this.fans > item.fans) {
					result = -1;
				}
			} catch (Exception e) {
				throw new Exception ("比较异常", e.InnerException);
			}
			return result;
		}
	}
}
