/*
 * Deactivates its own GameObject in Start, after Awake and OnEnable have run.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
