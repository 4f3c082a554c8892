/*
 * Asset of gameplay and tuning values created from the asset menu; its public fields are
 * serialized, so values set on the asset replace the defaults written here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/Game Settings", fileName = "GameSettings")]
public class GameSettings : ScriptableObject
{
    public bool IsAimTesting;

    public int PointPerTarget = 1;
    public float InputPixelPerUnit = 50;
    public float MaximumThrowSpeed = 5;
    public float LinePrecision = 0.25f;
    public float CancelThreshold = 5;
    public float CancelMinDistance = 10;
    public int LevelsPerBoss = 4;
    public int CalculatedAimPoints = 500;
    public Color AutoModeNotReadyColor;
    public Color AutoModeReadyColor;
    public Color AutoModeActiveColor;
    public int AutoModeMaxPower = 50;
    public float AutoModeFirePower = 10;
    public int AutoModeBallCount = 25;
    public float AutoModeTime = 2.5f;
    public float MaximumThrowAngularSpeed = 90;

    /// <summary>
    /// Because this field is internal, Unity does not serialize it, so its value comes from the
    /// initializer rather than from the asset.
    /// </summary>
    internal int PlayCountToShowReview = 10;
    public int PlayCountToShowReviewForTheFirstTime = 5;
    public string ITunesURL = "https://itunes.apple.com/us/app/pixel-shot-3d/idYOUR_APP_ID?mt=8";

    public bool IsUsingTapForPinata = false;
    public int FreeSpinCooldown = 64800;
}
