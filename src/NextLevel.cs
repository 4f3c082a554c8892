/*
 * Increments the user's current level, then asks the game manager to reload.
 */
using GarnoNo;
using UnityEngine;

public class NextLevel : MonoBehaviour
{
    public void NextsLevel()
    {
        MonoSingleton<UserDataManager>.Instance.CurrentLevel++;
        MonoSingleton<GameManager>.Instance.ReloadLevel();
    }
}
