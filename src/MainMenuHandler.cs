/*
 * Runs the framework's game-load hook when the main menu object starts.
 */
using DG.Tweening;
using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHandler : RGMonoBehaviour
{
    void Start()
    {
        RubyFramework.OnGameLoad();
    }
}
