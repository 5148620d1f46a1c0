/*
 * Holds one GameObject field per body part. The scene builder finds these fields by reflection and
 * adds a physics part for each.
 */
using UnityEngine;
using System;

[Serializable]
public class Ragdoll : MonoBehaviour
{
    public GameObject ass;
    public GameObject spine;
    public GameObject head;
    public GameObject shoulderL;
    public GameObject shoulderR;
    public GameObject forearmL;
    public GameObject forearmR;
    public GameObject thighL;
    public GameObject thighR;
    public GameObject legL;
    public GameObject legR;
    public GameObject footL;
    public GameObject footR;
}
