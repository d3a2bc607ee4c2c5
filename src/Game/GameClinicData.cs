/*
 * Holds the clinic mini-game's progress as per-tool completion flags, plus a fixed progress value
 * per tool. Views mark tools done with SetItemFinish and then query the whole set, the top group
 * or the bottom group. Init builds fresh tables, so calling it again resets every tool to
 * unfinished. It leaves boneFinish as it was.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
	public class GameClinicData
	{
		/// <summary>
		/// Filled with all eight tool ids by InitItemState. The group checks index it directly and
		/// expect every id they name to be present.
		/// </summary>
		private Dictionary<GameClinicItemId, bool> ItemIsCompleted;

		private Dictionary<GameClinicItemId, int> GameGenerateItemCount;

		private Dictionary<GameClinicItemId, int> GameGenerateItemValue;

		/// <summary>
		/// Set by the bone popup after its fifth finish event. Init does not reset it.
		/// </summary>
		public bool boneFinish;

		public GameClinicData()
		{
			Init();
		}

		public void Init()
		{
			InitItemState();
			InitGoldAndScore();
		}

		private void InitItemState()
		{
			ItemIsCompleted = new Dictionary<GameClinicItemId, bool>();
			ItemIsCompleted.Add(GameClinicItemId.Injector, false);
			ItemIsCompleted.Add(GameClinicItemId.Pill, false);
			ItemIsCompleted.Add(GameClinicItemId.Termomete, false);
			ItemIsCompleted.Add(GameClinicItemId.Stethoscope, false);
			ItemIsCompleted.Add(GameClinicItemId.Spray, false);
			ItemIsCompleted.Add(GameClinicItemId.Corron, false);
			ItemIsCompleted.Add(GameClinicItemId.IceBag, false);
			ItemIsCompleted.Add(GameClinicItemId.Perspective, false);
		}

		/// <summary>
		/// The indexer assignment adds the id if it is absent instead of throwing.
		/// </summary>
		public void SetItemFinish(GameClinicItemId pID)
		{
			ItemIsCompleted[pID] = true;
		}

		/// <summary>
		/// ANDs every stored flag, so one unfinished tool makes the result false. For example,
		/// seven done and Corron not done gives false.
		/// </summary>
		public bool AllItemFinish()
		{
			bool tAllFinish = true;
			ItemIsCompleted.ForEach(delegate(KeyValuePair<GameClinicItemId, bool> val)
			{
				tAllFinish &= val.Value;
			});
			return tAllFinish;
		}

		/// <summary>
		/// Spray, Corron, IceBag and Perspective form the top group. The bottom group below covers
		/// the other four, and together the two groups span all eight tools.
		/// </summary>
		public bool TopItemFinish()
		{
			List<GameClinicItemId> tList = new List<GameClinicItemId>();
			tList.Add(GameClinicItemId.Spray);
			tList.Add(GameClinicItemId.Corron);
			tList.Add(GameClinicItemId.IceBag);
			tList.Add(GameClinicItemId.Perspective);
			bool tAllTopFinish = true;
			tList.ForEach(delegate(GameClinicItemId t)
			{
				tAllTopFinish &= ItemIsCompleted[t];
			});
			return tAllTopFinish;
		}

		public bool BottomItemFinish()
		{
			List<GameClinicItemId> tList = new List<GameClinicItemId>();
			tList.Add(GameClinicItemId.Injector);
			tList.Add(GameClinicItemId.Stethoscope);
			tList.Add(GameClinicItemId.Pill);
			tList.Add(GameClinicItemId.Termomete);
			bool tAllBottomFinish = true;
			tList.ForEach(delegate(GameClinicItemId t)
			{
				tAllBottomFinish &= ItemIsCompleted[t];
			});
			return tAllBottomFinish;
		}

		/// <summary>
		/// Scans the entries for a matching key. An id that is not in the table yields false
		/// instead of throwing.
		/// </summary>
		public bool ItemFinish(GameClinicItemId pID)
		{
			bool tFinish = false;
			ItemIsCompleted.ForEach(delegate(KeyValuePair<GameClinicItemId, bool> val)
			{
				if (val.Key == pID)
				{
					tFinish = val.Value;
				}
			});
			return tFinish;
		}

		/// <summary>
		/// What finishing the tool adds to the progress bar.
		/// </summary>
		public int GetItemValue(GameClinicItemId pID)
		{
			// Throws KeyNotFoundException for an id missing from the table. Each of the eight
			// tools adds 13, so finishing all of them totals 104.
			return GameGenerateItemValue[pID];
		}

		private void InitGoldAndScore()
		{
			GameGenerateItemCount = new Dictionary<GameClinicItemId, int>();
			GameGenerateItemCount.Add(GameClinicItemId.Corron, 5);
			GameGenerateItemCount.Add(GameClinicItemId.IceBag, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Injector, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Pill, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Spray, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Stethoscope, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Termomete, 5);
			GameGenerateItemCount.Add(GameClinicItemId.Perspective, 5);
			GameGenerateItemValue = new Dictionary<GameClinicItemId, int>();
			GameGenerateItemValue.Add(GameClinicItemId.Corron, 13);
			GameGenerateItemValue.Add(GameClinicItemId.IceBag, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Injector, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Pill, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Spray, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Stethoscope, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Termomete, 13);
			GameGenerateItemValue.Add(GameClinicItemId.Perspective, 13);
		}
	}
}
