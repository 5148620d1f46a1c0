/*
 * Fills two labels with Globals.score and Globals.bestScore, grouped in threes by
 * Sys.NormalizeTextScore: 1234567 appears as "1 234 567".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class MainScreenScores : MonoBehaviour
{
    public Text lastScore;
    public Text bestScore;

    public virtual void UpdateMainScreenScores()
    {
        lastScore.text = Sys.NormalizeTextScore(Globals.score.ToString());
        bestScore.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
    }
}
