/// <summary>
/// The screens UIHandler fades between. FadeOutSingle indexes its list by these values, so the
/// list must follow this order.
/// </summary>
public enum UIHandlerType
{
    Loading,
    MainMenu,
    InGame,
    Continue,
    LevelCompleted,
    BonusCompleted
}
