using UnityEngine;

namespace Game
{
	/// <summary>
	/// Where a note appears (a local position in a fixed area of the note layer) and how long it
	/// waits for its tap: 1.5 s, the shorter gap between two notes.
	/// </summary>
	public class GameNoteMiniGameData
	{
		/// <summary>
		/// One note's place and tap time.
		/// </summary>
		public class NoteData
		{
			public Vector3 position;
			public float tapTime;
		}

		private const float TapTime = 1.5f;

		private static readonly Rect Area = new Rect(-300f, -200f, 600f, 400f);

		public NoteData GetOneButtonData()
		{
			return new NoteData
			{
				position = new Vector3(Random.Range(Area.xMin, Area.xMax), Random.Range(Area.yMin, Area.yMax), 0f),
				tapTime = TapTime
			};
		}

		public NoteData GetDoubleButtonData()
		{
			return GetOneButtonData();
		}
	}
}
