/*
 * Data asset for a timed buff or debuff, holding a duration, a movement-lock flag, per-second HP
 * and MP changes, and stat deltas.
 */
using UnityEngine;

[CreateAssetMenu]
public class StatusEffect : ScriptableObject
{
    [Header("Basics")]
    public string buffName = "";
    public bool isBuff = true;
    public float effectiveTime;
    public bool lockAllMovement;

    [Header("parameter deltas")]
    public float deltaHpPerSecond;
    public float deltaMpPerSecond;
    public float deltaAtk;
    public float deltaDef;
    public float deltaAgi;
}
