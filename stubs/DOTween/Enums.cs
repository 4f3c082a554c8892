// Stand-in for DOTween's enums (DG.Tweening.Ease, LoopType, RotateMode); values as in DOTween.
namespace DG.Tweening
{
    /// <summary>
    /// The eases the game names, plus OutQuad (DOTween's default ease). Numbers match DOTween's so
    /// serialized values keep their meaning; an ease not listed here runs linear.
    /// </summary>
    public enum Ease
    {
        Linear = 1,
        InSine = 2,
        OutSine = 3,
        InOutSine = 4,
        OutQuad = 6,
        InBack = 26,
        OutBack = 27
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1
    }

    public enum RotateMode
    {
        Fast = 0
    }
}
