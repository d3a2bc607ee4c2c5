/*
 * Declares inspector-editable pairs that link clinic item ids to scene transforms and lists them
 * on a view. The pairs use a generic key/value holder that Unity can serialize where it cannot
 * serialize a Dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;
using Game;

public class GameClinicChecklistCtrl : GameView
{
    [SerializeField]
    private List<ClinicCheckListMaping> m_CheckListItem;

    [Inject]
    public GameData gameData { get; set; }

    private void Start()
    {
        foreach (ClinicCheckListMaping m_ClinicCheckListMaping in m_CheckListItem)
        {
        }
    }
}

/// <summary>
/// Closes the generic mapping over item id and Transform, so the inspector has a concrete type to
/// serialize.
/// </summary>
[System.Serializable]
public class ClinicCheckListMaping : SerializableMapping<GameClinicItemId, Transform>
{

}

namespace Game
{
	[System.Serializable]
	public class SerializableMapping<T, V>
	{
		/// <summary>
		/// Key and value are private serialized fields that only the inspector sets. Code reads
		/// them through the getter-only properties below.
		/// </summary>
		[SerializeField]
		private T key;

		[SerializeField]
		private V value;

		public T Key
		{
			get
			{
				return key;
			}
		}

		public V Value
		{
			get
			{
				return value;
			}
		}
	}
}
