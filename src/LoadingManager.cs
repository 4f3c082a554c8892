using GarnoNo;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads level scenes on top of the game scene.
/// </summary>
public class LoadingManager : MonoSingleton<LoadingManager>
{
    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void LoadLevel(SceneField scene)
    {
        SceneManager.LoadScene(scene, LoadSceneMode.Additive);
    }
}
