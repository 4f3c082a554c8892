/*
 * Handles the replay button by reporting the current level as failed through EventsHandler, then
 * reloading it through GameManager.
 */
using GarnoNo;
using UnityEngine;

public class ReplayButtonHandler : MonoBehaviour
{
    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnReplayButtonTap()
    {
        MonoSingleton<EventsHandler>.Instance.SendLevelFailEvent();
        MonoSingleton<GameManager>.Instance.ReloadLevel();
    }
}
