using System;
using System.Collections;
using RSG;
using TabTale;
using ZenmeNia;

/// <summary>
/// What the device's music plugin granted: each check runs the plugin's promise and sets or
/// clears its flag by the answer. A flag once granted is kept, so later checks answer
/// grantedValue without asking again; a failed check counts as deniedValue.
/// </summary>
public class GameMusicData
{
	public static readonly GameMusicData Instance = new GameMusicData();

	private GameMusicStatusFlags m_Flags;

	private string m_CountryCode;

	/// <summary>
	/// The store country of the plugin's account, asked once.
	/// </summary>
	public string CountryCode
	{
		get
		{
			if (m_CountryCode == null)
			{
				TallenorRoot.GetInstance<MusicManager>().MusicGetTheCountryCode().Then(code => m_CountryCode = code);
			}
			return m_CountryCode;
		}
	}

	public bool ContainAuthorizationStatusFlag(GameMusicStatusFlags flag)
	{
		return (m_Flags & flag) == flag;
	}

	/// <summary>
	/// Coroutine: waits for the answer, then onResult(answer) and onDone(granted).
	/// </summary>
	public IEnumerator CheckMusicStatus<T>(GameMusicStatusFlags flag, Func<Promise<T>> check, Func<T, bool> isGranted, T grantedValue, T deniedValue, Action<T> onResult = null, Action<bool> onDone = null)
	{
		bool answered = ContainAuthorizationStatusFlag(flag);
		T result = grantedValue;
		if (!answered)
		{
			check().Then(value =>
			{
				result = value;
				answered = true;
			}).Catch(exception =>
			{
				result = deniedValue;
				answered = true;
			});
		}
		while (!answered)
		{
			yield return null;
		}
		bool granted = isGranted(result);
		m_Flags = granted ? m_Flags | flag : m_Flags & ~flag;
		if (onResult != null)
		{
			onResult(result);
		}
		if (onDone != null)
		{
			onDone(granted);
		}
	}
}
