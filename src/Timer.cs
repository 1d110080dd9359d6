using UnityEngine;

/// <summary>
/// The level's time limit, carried by the player prefab.
/// </summary>
public class Timer : MonoBehaviour
{
    public float targetTime;
}
