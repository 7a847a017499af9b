/*
 * Data asset describing one skill, creatable from the asset menu through CreateAssetMenu.
 * SkillIcon reads its name, info text, MP cost, image and isGlobal, and a StatusEffect asset can
 * be attached.
 */
using UnityEngine;

[CreateAssetMenu]
public class Skill : ScriptableObject
{
    [Header("Basics")]
    public string skillName = "";
    public string skillInfo = "";
    public int mpCost = 10;
    public Sprite skillImage;
    [Header("Casting")]
    public float coolDownTime = 1f;
    public float preCastTime = 0.1f;
    public float postCastTime = 1f;
    [Header("Effects")]
    public bool isGlobal = false;
    public bool repellDebuff = false;
    public bool resurrection = false;
    public StatusEffect statusEffect;
    public float damage = 0;
    public int manaRegain = 0;
    [Header("Prefabs")]
    public GameObject skillEffectPrefab = null;

}
