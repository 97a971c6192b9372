/*
 * Builds the texts of in-game notifications and hands them to UINotificationContainer. At Start it
 * splits three localized progress templates around the digit '9', which marks where the count
 * goes, into prefix and suffix strings. The Show methods later wrap those pieces and the number in
 * NGUI color tags. One StringBuilder is shared and cleared before each message, so Start must run
 * before any Show call.
 */
using UnityEngine;
using System.Text;

public class DMNotificationManager : MonoBehaviour
{
	#region Unique
	protected static DMNotificationManager instance = null;
	public static DMNotificationManager Instance { get { return instance; } }
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion

	#region  Variables
	StringBuilder _stringBuilder;
	#endregion

	#region SystemFunction
	void Start()
	{
		_stringBuilder = new StringBuilder();

		CalcLocalizedTexts();
	}


	string _strBestScoreProgress_0_prefix, _strBestScoreProgress_0_suffix;
	string _strBestWaveProgress_0_prefix, _strBestWaveProgress_0_suffix;
	string _strFriendScoreProgress_0_prefix, _strFriendScoreProgress_0_suffix;
	void CalcLocalizedTexts()
	{
		// A template such as "Only 9 more" becomes the prefix "Only " and the suffix " more".
		char charReplaceToNumber = '9';

		SetLocalizedText(Localization.Get("NotifBestScoreProgress_0"), charReplaceToNumber, out _strBestScoreProgress_0_prefix, out _strBestScoreProgress_0_suffix);
		SetLocalizedText(Localization.Get("NotifBestWaveProgress_0"), charReplaceToNumber, out _strBestWaveProgress_0_prefix, out _strBestWaveProgress_0_suffix);
		SetLocalizedText(Localization.Get("NotifFriendScoreProgress_0"), charReplaceToNumber, out _strFriendScoreProgress_0_prefix, out _strFriendScoreProgress_0_suffix);

		System.GC.Collect();
	}
	/// <summary>
	/// If the character is missing, or appears more than once so that Split returns three or more
	/// pieces, a warning is logged and both outputs are null. AppendFormat later prints those null
	/// pieces as empty text.
	/// </summary>
	void SetLocalizedText(string strLocalizedText, char charChange, out string prefix, out string suffix)
	{
		int index = strLocalizedText.IndexOf(charChange);
		if (index >= 0)
		{
			string[] arr = strLocalizedText.Split(charChange);
			switch (arr.Length)
			{
				case 1:
					if (index == 0)
					{
						prefix = null;
						suffix = arr[0];
					}
					else
					{
						prefix = arr[0];
						suffix = null;
					}
					break;
				case 2:
					prefix = arr[0];
					suffix = arr[1];
					break;
				default:
					Debug.LogWarning(strLocalizedText + " result has " + arr.Length + " length.");
					prefix = null;
					suffix = null;
					break;
			}
		}
		else
		{
			Debug.LogWarning(strLocalizedText + " doesn't include '" + charChange + "' in " + Localization.language + ".");
			prefix = null;
			suffix = null;
		}
	}
	#endregion

	#region Interface
	public void ShowLevelUp()
	{
		// Setting Length to 0 empties the shared builder so no text from the previous notification
		// carries over.
		_stringBuilder.Length = 0;
		_stringBuilder.Append(Localization.Get("NotifLevelUp"));
		UINotificationContainer.Instance.Show(_stringBuilder.ToString(), false, DMNotificationType.Home);
	}

	public void ShowBestScoreProgress(int diff)
	{
		// A negative diff selects the success text. Otherwise diff + 1 is displayed, so a diff of
		// 0 shows 1.
		if (diff < 0)
		{
			_stringBuilder.Length = 0;
			_stringBuilder.Append(Localization.Get("NotifBestScoreSuccess_0"));
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), false, DMNotificationType.PlayResult);
		}
		else
		{
			_stringBuilder.Length = 0;
			// Each [RRGGBB]...[-] pair is an NGUI color tag; the number gets its own color between
			// the prefix and suffix.
			_stringBuilder.AppendFormat("[000000]{0}[-][15787D]{1}[-][000000]{2}[-]", _strBestScoreProgress_0_prefix, (diff + 1).ToString(), _strBestScoreProgress_0_suffix);
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), true, DMNotificationType.ProgressBestScore);
		}
	}

	public void ShowBestWaveProgress(int diff)
	{
		if (diff < 0)
		{
			_stringBuilder.Length = 0;
			_stringBuilder.Append(Localization.Get("NotifBestWaveSuccess_0"));
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), false, DMNotificationType.PlayResult);
		}
		else
		{
			_stringBuilder.Length = 0;
			_stringBuilder.AppendFormat("[000000]{0}[-][15787D]{1}[-][000000]{2}[-]", _strBestWaveProgress_0_prefix, (diff + 1).ToString(), _strBestWaveProgress_0_suffix);
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), true, DMNotificationType.ProgressBestWave);
		}
	}

	public void ShowFriendScoreProgress(int diff, string name)
	{
		if (diff < 0)
		{
			_stringBuilder.Length = 0;
			// The friend's name follows the success text in its own color.
			_stringBuilder.AppendFormat("{0} : [15787D]{1}[-]", Localization.Get("NotifFriendScoreSuccess_0"), name);
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), false, DMNotificationType.PlayResult);
		}
		else
		{
			_stringBuilder.Length = 0;
			_stringBuilder.AppendFormat("[000000]{0}[-][15787D]{1}[-][000000]{2} : [-][15787D]{3}[-]", _strFriendScoreProgress_0_prefix, (diff + 1).ToString(), _strFriendScoreProgress_0_suffix, name);
			UINotificationContainer.Instance.Show(_stringBuilder.ToString(), true, DMNotificationType.ProgressBestWave);
		}
	}
	#endregion
}
