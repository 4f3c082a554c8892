/// <summary>
/// Emojis a notification title can carry, in the order of NotificationSettings' emoji list.
/// </summary>
public enum Emojis
{
    flyingMoneyEmoji,
    thinkingFaceEmoji,
    coolGuyEmoji,
    confettiEmoji,
    timeEmoji
}
