using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the level's objective into the mission menu's Text.
/// </summary>
public class MissonObjective : MonoBehaviour
{
    public void UpdateMissionObjectives()
    {
        string objective = "Kill " + Global.targetKill + " enemies";
        if (Global.useTimer)
        {
            objective += " in " + GameObject.FindWithTag("Player").GetComponent<Timer>().targetTime + " seconds";
        }
        GetComponent<Text>().text = objective;
    }
}
