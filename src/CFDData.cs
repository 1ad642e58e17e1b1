/*
 * Carries the TriggerSubmodel row that CFDControll.initData attaches to each point.
 */
using DB_Classes;
using UnityEngine;

public class CFDData : MonoBehaviour
{
    public TriggerSubmodel triggerSubmodel;
}
