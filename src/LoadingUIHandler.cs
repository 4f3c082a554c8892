/// <summary>
/// At start, runs the base setup first, then makes the MenuFadeHandler on this object disappear,
/// passing false.
/// </summary>
public class LoadingUIHandler : BaseUIHandler
{
    MenuFadeHandler _menuFade;
    MenuFadeHandler menuFade 
    { 
        get { return _menuFade ?? (_menuFade = this.GetComponent<MenuFadeHandler>()); }
    }

    protected void Start()
    {
        base.Start();

        menuFade.Disappear(false);
    }
}
