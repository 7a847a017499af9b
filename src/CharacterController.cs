/*
 * Models one combatant with HP, MP, stats, skills, per-skill cooldowns and timed status effects.
 * Start caches the managers and sizes skillsCD and hateValues to match skills and targets.
 * FixedUpdate regenerates HP and MP, ticks cooldowns and, for non-Player characters, rolls a
 * random skill or basic attack while isIdle is true. Skills and attacks call MakeDamage,
 * ManaRegain, MakeStatusEffect or AttackAuto on the target, and the target reports the result to
 * BattleManager. Coroutines set isIdle false while an action, a hit lock or a movement lock is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharacterController : MonoBehaviour
{
    public enum CharacterType { Player, NPC, Enemy };

    public string characterName = "";
    public CharacterType characterType = CharacterType.NPC;
    public BattleCharacterName battleCharacterName;

    public Animator anim;
    public AnimationClip attack;

    [Header("HP and MP")]
    public float hp = 100;
    public float mp = 100;
    [SerializeField] private float hpRecoverSpeed = 5;
    [SerializeField] private float mpRecoverSpeed = 5;

    [Header("Status")]
    [SerializeField] private float atk = 50;
    [SerializeField] private float def = 50;
    public float agi = 1;

    [Header("Skills")]
    public Skill[] skills;
    /// <summary>
    /// These are the opponents this character acts on. hateValues uses the same indices.
    /// </summary>
    [SerializeField] private CharacterController[] targets;

    private List<StatusEffect> buffs;
    private List<StatusEffect> debuffs;
    public bool isAttacking;
    private IEnumerator attackingRoutine;
    public bool shutUp;
    public bool lockSkills;

    private bool isIdle = true;

    private BattleManager battleManager;
    private VisualEffectManager visualEffectManager;

    public float maxHP, maxMP;
    /// <summary>
    /// Each entry adds up the damage or atk of hits taken from the opponent at the same index in
    /// targets.
    /// </summary>
    private float[] hateValues;
    /// <summary>
    /// Holds the seconds left per skill index, counted down in FixedUpdate. The AI only casts a
    /// skill whose entry is exactly 0.
    /// </summary>
    public float[] skillsCD;
    public bool isDead = false;

    /// <summary>
    /// Caches references at edit time. Start later replaces visualEffectManager with a lookup by
    /// object name.
    /// </summary>
    public void OnValidate()
    {
        visualEffectManager = FindObjectOfType<VisualEffectManager>();
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Returns null when every target is dead, which includes an empty array. Otherwise it retries
    /// random indices until it finds a living target. Rounding a float in 0 to n-1 gives the end
    /// indices half the weight: with n = 3, index 0 gets 25%, index 1 gets 50% and index 2 gets
    /// 25%.
    /// </summary>
    private CharacterController PickTarget()
    {
        bool checkAllDead = true;
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].isDead == false)
            {
                checkAllDead = false;
                break;
            }
        }

        if (checkAllDead == true) { return null; }

        while (true)
        {
            CharacterController tgt = targets[Mathf.RoundToInt(UnityEngine.Random.Range(0f, targets.Length - 1))];
            if (tgt.isDead == false)
            {
                return tgt;
            }
        }
    }

    /// <summary>
    /// Runs on the character being hit, with cc as the attacker. A dead character ignores the hit,
    /// so a healing skill cannot reach it unless resurrection clears isDead first.
    /// </summary>
    private void MakeDamage(Skill skill, CharacterController cc)
    {
        if (isDead == true) { return; }
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] == cc)
            {
                hateValues[i] += skill.damage;
                break;
            }
        }

        // Positive damage is reduced by def and floored at 0, while negative damage (healing)
        // passes unchanged. For example, damage 80 against def 50 gives 30, and scaling by 0.75 to
        // 1.25 makes that 22.5 to 37.5.
        float originalDamage = skill.damage > 0 ? Mathf.Max(skill.damage - def, 0) : skill.damage;
        float newDamage = originalDamage * UnityEngine.Random.Range(0.75f, 1.25f);
        // Exactly zero shows no number and no hurt animation. The hurt animation is also skipped
        // while this character's attack animation runs.
        if (newDamage > 0 || newDamage < 0)
        {
            battleManager.DealDamageToCharacter(battleCharacterName, Mathf.RoundToInt(newDamage));
            if (isAttacking == false)
            {
                anim.Play("hurt");
            }
        }
        // HP is floored at 0 and then capped at maxHP, so a heal cannot exceed the maximum.
        hp = hp - newDamage >= 0 ? hp - newDamage : 0;
        hp = Mathf.Clamp(hp, 0, maxHP);

        isDead = hp <= 0 ? true : false;

        // Keeps the AI from acting for one second after each hit.
        StartCoroutine(LockCharacterSecond(1));
    }

    private IEnumerator LockCharacterSecond(float time)
    {
        isIdle = false;
        yield return new WaitForSeconds(time);
        isIdle = true;
    }

    /// <summary>
    /// mp is not capped here. Only a positive amount shows a number.
    /// </summary>
    private void ManaRegain(Skill skill)
    {
        if (isDead == true) { return; }
        mp = mp + skill.manaRegain;
        if (skill.manaRegain > 0)
        {
            battleManager.GiveManaToCharacter(battleCharacterName, skill.manaRegain);
        }
    }

    private void MakeStatusEffect(Skill skill)
    {
        if (isDead == true) { return; }
        StartCoroutine(ApplyStatusEffect(skill));
    }

    /// <summary>
    /// Adds the effect's deltas, waits effectiveTime, then subtracts the same deltas, so
    /// overlapping effects stack and unwind independently. For example, def 50 with deltaDef 20 is
    /// 70 for the duration and then 50 again. Clearing debuffs does not stop running effect
    /// coroutines.
    /// </summary>
    private IEnumerator ApplyStatusEffect(Skill skill)
    {
        if (skill.repellDebuff)
        {
            debuffs.Clear();
        }

        if (skill.statusEffect != null)
        {
            // Entries stay in these lists after the effect ends. Only repellDebuff or death clears
            // them.
            if (skill.statusEffect.isBuff)
            {
                buffs.Add(skill.statusEffect);
            }
            else
            {
                debuffs.Add(skill.statusEffect);
            }

            bool originalIdleState = isIdle;

            if (skill.statusEffect.lockAllMovement == true)
            {
                isIdle = false;
            }

            hpRecoverSpeed += skill.statusEffect.deltaHpPerSecond;
            mpRecoverSpeed += skill.statusEffect.deltaMpPerSecond;
            atk += skill.statusEffect.deltaAtk;
            def += skill.statusEffect.deltaDef;
            agi += skill.statusEffect.deltaAgi;
            yield return new WaitForSeconds(skill.statusEffect.effectiveTime);
            hpRecoverSpeed -= skill.statusEffect.deltaHpPerSecond;
            mpRecoverSpeed -= skill.statusEffect.deltaMpPerSecond;
            atk -= skill.statusEffect.deltaAtk;
            def -= skill.statusEffect.deltaDef;
            agi -= skill.statusEffect.deltaAgi;

            // Restores the isIdle value seen when the effect started, not the current one.
            isIdle = originalIdleState;
        }
    }

    /// <summary>
    /// The mp check happens at request time, but the cost is deducted only after preCastTime in
    /// UseSkill.
    /// </summary>
    public void UseSkillPublic(Skill skill, int index, CharacterController target)
    {
        if (mp >= skill.mpCost)
        {
            StopCoroutine(UseSkill(skill, index, target));
            StartCoroutine(UseSkill(skill, index, target));
        }
    }

    /// <summary>
    /// Adds preCastTime and postCastTime to every skill's cooldown, then adds coolDownTime to the
    /// used skill. With pre 0.5, post 0.5 and cooldown 3, the other skills gain 1 second and this
    /// one gains 4.
    /// </summary>
    private IEnumerator UseSkill(Skill skill, int index, CharacterController target)
    {
        isIdle = false;

        for (int i = 0; i < skillsCD.Length; i++)
        {
            skillsCD[i] += skill.preCastTime + skill.postCastTime;
        }

        skillsCD[index] += skill.coolDownTime;

        anim.Play("action");

        print(this.gameObject.name + "   Attack!!");
        // Restarting the coroutine keeps isAttacking true for one attack clip length, counted from
        // the latest action.
        if (attackingRoutine != null) { StopCoroutine(attackingRoutine); }
        attackingRoutine = IsAttacking();
        StartCoroutine(attackingRoutine);

        yield return new WaitForSeconds(skill.preCastTime);
        mp -= skill.mpCost; //mp is cast when skill cast completed, note this
        // Clears isDead before any damage is applied, so MakeDamage and the living check below act
        // on the revived target.
        if (skill.resurrection == true)
        {
            target.isDead = false;
        }
        // A global skill hits every living target in this character's own list and ignores the
        // target argument.
        if (skill.isGlobal == true)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i].isDead == false)
                {
                    targets[i].MakeDamage(skill, this);
                    targets[i].MakeStatusEffect(skill);
                    visualEffectManager.CreatePartical(targets[i].gameObject.transform, skill);
                }
            }
        }
        else
        {
            if (target.isDead == false)
            {
                target.MakeDamage(skill, this);
                // Only single-target manual skills restore mana.
                target.ManaRegain(skill);
                target.MakeStatusEffect(skill);
                visualEffectManager.CreatePartical(target.gameObject.transform, skill);
            }
        }
        Debug.Log("[" + this.name + "] has used " + skill.name + "!");
        yield return new WaitForSeconds(skill.postCastTime);
        isIdle = true;

    }

    IEnumerator IsAttacking()
    {
        isAttacking = true;
        yield return new WaitForSeconds(attack.length);
        isAttacking = false;
    }

    /// <summary>
    /// This is the AI version of a cast. It overwrites the used skill's cooldown with coolDownTime
    /// instead of adding to it, and it never restores mana. A global skill reaches dead targets
    /// too, but their MakeDamage and MakeStatusEffect return early while the particle effect is
    /// still spawned.
    /// </summary>
    private IEnumerator UseSkillAuto(Skill skill, int index)
    {
        isIdle = false;

        for (int i = 0; i < skillsCD.Length; i++)
        {
            skillsCD[i] += skill.preCastTime + skill.postCastTime;
        }

        skillsCD[index] = skill.coolDownTime;

        anim.Play("action");

        yield return new WaitForSeconds(skill.preCastTime);
        mp -= skill.mpCost;
        if (skill.isGlobal == true)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i].MakeDamage(skill, this);
                targets[i].MakeStatusEffect(skill);
                visualEffectManager.CreatePartical(targets[i].gameObject.transform, skill);
            }
        }
        else
        {
            // A single-target skill hits a random living target, or does nothing if none is left.
            CharacterController target = PickTarget();

            if (target != null)
            {
                target.MakeDamage(skill, this);
                target.MakeStatusEffect(skill);
                visualEffectManager.CreatePartical(target.gameObject.transform, skill);
            }
        }
        Debug.Log("[" + this.name + "] has used " + skill.name + "!");
        yield return new WaitForSeconds(skill.postCastTime);
        isIdle = true;
    }

    /// <summary>
    /// Damage lands at once through the target's AttackAuto. The character then stays non-idle for
    /// 1/agi seconds, so agi 2 gives 0.5 seconds. An agi of 0 gives an infinite wait.
    /// </summary>
    private IEnumerator Attack()
    {
        isIdle = false;
        CharacterController target = PickTarget();

        anim.Play("action");

        print(this.gameObject.name + "   Attack!!");
        if (attackingRoutine != null) { StopCoroutine(attackingRoutine); }
        attackingRoutine = IsAttacking();
        StartCoroutine(attackingRoutine);

        if (target != null)
        {
            target.AttackAuto(this);
        }
        yield return new WaitForSeconds(1 / agi);
        isIdle = true;
    }

    /// <summary>
    /// Runs on the defender, with cc as the attacker. Unlike MakeDamage, it has no dead check and
    /// no one-second lock. With atk 50 against def 50 the damage is 0, so no number is shown.
    /// </summary>
    private void AttackAuto(CharacterController cc)
    {
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] == cc)
            {
                hateValues[i] += cc.atk;
                break;
            }
        }

        float newDamage = Mathf.Max(cc.atk - def, 0) * UnityEngine.Random.Range(0.75f, 1.25f);
        if (newDamage > 0 || newDamage < 0)
        {
            battleManager.DealDamageToCharacter(battleCharacterName, Mathf.RoundToInt(newDamage));
            if (isAttacking == false)
            {
                anim.Play("hurt");
            }
        }
        hp = hp - newDamage >= 0 ? hp - newDamage : 0;
        hp = Mathf.Clamp(hp, 0, maxHP);
        isDead = hp <= 0 ? true : false;
    }

    void Start()
    {
        battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        visualEffectManager = GameObject.Find("VisualEffectManager").GetComponent<VisualEffectManager>();
        buffs = new List<StatusEffect>();
        debuffs = new List<StatusEffect>();
        // The inspector values of hp and mp become the maximums.
        maxHP = hp;
        maxMP = mp;
        // Both arrays are sized here, so their indices match skills and targets.
        skillsCD = new float[skills.Length];
        hateValues = new float[targets.Length];
    }

    virtual protected void FixedUpdate()
    {
        if (isDead == false)
        {
            // Regeneration is not capped here, so hp and mp can exceed their maximums until a
            // later clamp. In FixedUpdate, Time.deltaTime returns the fixed timestep.
            hp += hpRecoverSpeed * Time.deltaTime;
            mp += mpRecoverSpeed * Time.deltaTime;
        }
        else
        {
            buffs.Clear();
            debuffs.Clear();
        }

        if (characterType != CharacterType.Player && isIdle == true && isDead == false)
        {
            // With n skills, the roll rounds a value in 0 to n*200. A result from 0 to n-1 tries
            // that skill, a result from n+1 to 5n-1 starts a basic attack, and most steps do
            // nothing. With no skills the roll is 0 and neither branch runs.
            int randomNum = Mathf.RoundToInt(UnityEngine.Random.Range(0f, skills.Length * 200));
            if (randomNum < skills.Length && skillsCD[randomNum] == 0)
            {
                if (mp >= skills[randomNum].mpCost)
                {
                    StopCoroutine(UseSkillAuto(skills[randomNum], randomNum));
                    StartCoroutine(UseSkillAuto(skills[randomNum], randomNum));
                }
            }
            else if (randomNum > skills.Length && randomNum < skills.Length * 5)
            {
                StopCoroutine(Attack());
                StartCoroutine(Attack());
            }
        }

        if (isDead == true)
        {
            // Replayed on every step while dead.
            anim.Play("die");
        }

        for (int i = 0; i < skillsCD.Length; i++)
        {
            if (skillsCD[i] > 0)
            {
                // Subtracts a constant 0.02 rather than the step time, so it counts real seconds
                // only while the fixed timestep is 0.02. The clamp below makes the AI's == 0 check
                // reachable.
                skillsCD[i] -= 0.02f;
            }
            if (skillsCD[i] < 0)
            {
                skillsCD[i] = 0;
            }
        }
    }
}
