/*
 * Copies the shared player name into a UI Text and keeps its size fitter in step. Update polls
 * `Globals.playerNameChange` every frame and writes the label only when the name differs from the
 * last value copied.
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
public class NameLabelUpdater : MonoBehaviour
{
    public NameLabelUpdater() {
    }

    public virtual void Start()
    {
        this.txt = this.GetComponent<UnityEngine.UI.Text>();
        this.fitter = this.GetComponent<UnityEngine.UI.ContentSizeFitter>();
    }

    /// <summary>
    /// `labelName` starts null, so the first frame always copies the name. An empty label gets
    /// MinSize fitting and any other text gets PreferredSize, checked every frame.
    /// </summary>
    public virtual void Update()
    {
        if (!Globals.playerNameChange.Equals(this.labelName))
        {
            this.txt.text = Globals.playerNameChange;
            this.labelName = Globals.playerNameChange;
        }
        if (this.txt.text.Length == 0)
            this.fitter.horizontalFit = UnityEngine.UI.ContentSizeFitter.FitMode.MinSize;
        else
            this.fitter.horizontalFit = UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize;
    }

    private string labelName;
    private UnityEngine.UI.Text txt;
    private UnityEngine.UI.ContentSizeFitter fitter;
}
