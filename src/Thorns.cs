/*
 * Trigger area that kills through `Player.KillFromThorns` and holds some other bodies in place.
 * Entry by a collider whose root is on layer 8 calls that method on the root's Player, unless the
 * game is already over. The ragdoll it returns then has its hinge limits turned off through the
 * whole hierarchy. Colliders rooted on layer 9 have their drag set very high on every frame they
 * stay inside. `ChangeMass` and `ChangeRotationLimits` walk a transform tree depth-first by
 * recursion, touching each Rigidbody2D or HingeJoint2D they find.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Thorns : MonoBehaviour
{
    private Ragdoll ragdoll;

    public Thorns() {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // The component is looked up on the root, not on the touching collider, so any child
        // collider of that root can trigger the kill.
        if (coll.transform.root.gameObject.layer == 8)
        {
            // This check makes a second contact after game over do nothing.
            if (!Globals.gameOver)
            {
                this.ragdoll = coll.gameObject.transform.root.GetComponent<Player>().KillFromThorns();
                this.ChangeRotationLimits(this.ragdoll.transform, false);
            }
        }
    }

    public virtual void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.transform.root.gameObject.layer == 9)
        {
            // Drag is set only on a Rigidbody2D attached to the collider's own object, not on its
            // root.
            if (coll.GetComponent<Rigidbody2D>())
                coll.GetComponent<Rigidbody2D>().drag = 9999999f;
        }
    }

    /// <summary>
    /// Sets `mass` on every Rigidbody2D in the children of `root` at any depth. It recurses into
    /// each child, so a tree of depth d uses d stack frames. `root` itself is not changed.
    /// </summary>
    public virtual void ChangeMass(UnityEngine.Transform root, float mass) {
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(root);
        while (enumerator.MoveNext())
        {
            UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
            if (child.GetComponent<Rigidbody2D>())
            {
                child.GetComponent<Rigidbody2D>().mass = mass;
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
            }
            this.ChangeMass(child, mass);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
        }
    }

    /// <summary>
    /// Sets `useLimits` on every HingeJoint2D below `root`, depth-first. With `false`, the ragdoll
    /// joints can rotate freely.
    /// </summary>
    public virtual void ChangeRotationLimits(UnityEngine.Transform root, bool state) {
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(root);
        while (enumerator.MoveNext())
        {
            UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
            if (child.GetComponent<HingeJoint2D>())
            {
                child.GetComponent<HingeJoint2D>().useLimits = state;
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
            }
            this.ChangeRotationLimits(child, state);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
        }
    }
}
