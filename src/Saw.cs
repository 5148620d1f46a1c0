/*
 * Trigger area that kills through `Player.KillFromSaw`, as Thorns does through `KillFromThorns`.
 */
using UnityEngine;
using System;

[Serializable]
public class Saw : MonoBehaviour
{
    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.transform.root.gameObject.layer == 8 && !Globals.gameOver)
            ((Player) coll.transform.root.GetComponent(typeof(Player))).KillFromSaw();
    }
}
