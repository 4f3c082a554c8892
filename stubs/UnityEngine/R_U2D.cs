// Stand-in for Unity's UnityEngine.U2D (sprite atlases) (engine not available here).
namespace UnityEngine.U2D
{
    /// <summary>A texture packing many sprites; nothing here asks it for one.</summary>
    public class SpriteAtlas : Object
    {
    }
}
