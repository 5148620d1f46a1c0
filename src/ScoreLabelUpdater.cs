/*
 * Shows `Globals.bestScore` in this object's Text, formatted through `Sys.NormalizeTextScore`. It
 * rewrites the label only when the score changes.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ScoreLabelUpdater : MonoBehaviour
{
    public ScoreLabelUpdater() {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (this.labelScore != Globals.bestScore)
        {
            this.GetComponent<UnityEngine.UI.Text>().text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
            this.labelScore = Globals.bestScore;
        }
    }

    /// <summary>
    /// Starts at 0, so a best score of 0 is never written by this script.
    /// </summary>
    private int labelScore;
}
