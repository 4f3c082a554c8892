/// <summary>
/// One local notification's text; the emoji is put on both sides of the title.
/// </summary>
[System.Serializable]
public class NotificationText
{
    public Emojis Emoji;
    public string Title;
    public string Description;
}
