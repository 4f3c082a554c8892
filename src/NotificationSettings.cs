/*
 * Builds notification titles and descriptions from two serialized text lists, with an emoji on
 * both sides of each title. Regular texts follow a shuffled order that Initialize builds once.
 * Each GetTitle takes the next entry, and GetDescription returns that same entry's description, so
 * GetTitle must come first. Daily texts are picked at random by GetDailyNotificationTitle, and
 * GetDailyDescription follows that pick.
 */
using GarnoNo;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/Notification Settings")]
public class NotificationSettings : ScriptableObject
{
	[SerializeField] private NotificationText[] notificationTexts;
	[SerializeField] private NotificationText[] dailyNotificationTexts;

	string[] emojis = new string[]
	{
		flyingMoneyEmoji,
		thinkingFaceEmoji,
		coolGuyEmoji,
		confettiEmoji,
		timeEmoji
	};

	const string flyingMoneyEmoji = "💸";
	const string thinkingFaceEmoji = "🤔";
	const string coolGuyEmoji = "😎";
	const string confettiEmoji = "🎉";
	const string timeEmoji = "🕒";

	int orderIndex;
	int index;
	int indexDaily;
	int[] orderList;
	bool isInitialized;
	public string GetTitle()
	{
		SetIndex();
		string emoji = GetEmoji(notificationTexts[index].Emoji);
		string title = notificationTexts[index].Title;

		return emoji + " " + title + " " + emoji;
	}

	public string GetDailyNotificationTitle()
	{
		// The integer Range excludes its upper bound, so every daily entry is a valid pick.
		indexDaily = Random.Range(0, dailyNotificationTexts.Length);
		string emoji = GetEmoji(dailyNotificationTexts[indexDaily].Emoji);
		string title = dailyNotificationTexts[indexDaily].Title;
		
		return emoji + " " + title + " " + emoji;
	}

	public string GetDailyDescription()
	{
		return dailyNotificationTexts[indexDaily].Description;
	}

	public string GetDescription()
	{
		return notificationTexts[index].Description;
	}

	string GetEmoji(Emojis emoji)
	{
		switch (emoji)
		{
			case Emojis.flyingMoneyEmoji:
				return flyingMoneyEmoji;
			case Emojis.thinkingFaceEmoji:
				return thinkingFaceEmoji;
			case Emojis.coolGuyEmoji:
				return coolGuyEmoji;
			case Emojis.confettiEmoji:
				return confettiEmoji;
			case Emojis.timeEmoji:
				return timeEmoji;
			// Unknown values fall back to confetti.
			default:
				return confettiEmoji;
		}
	}

	public void Initialize()
	{
		// Calling this again restarts from the first entry but keeps the existing shuffled order.
		orderIndex = 0;
		if (!isInitialized)
		{
			orderList = Enumerable.Range(0, notificationTexts.Length).ToArray();
			orderList.Shuffle();
			isInitialized = true;
		}
	}

	void SetIndex()
	{
		// Once every entry has been used, ElementAt throws until Initialize resets orderIndex.
		index = orderList.ElementAt(orderIndex);
		orderIndex++;
	}
}
