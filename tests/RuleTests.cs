/*
 * Tests drive the battle through the Game and Host helpers. Each test calls Game.Load, looks
 * fighters up by name and sets their fields directly. It then casts skills, calls members by name,
 * or simulates clicks and waits. Finally it asserts on hp, mp, cooldowns, status lists and spawned
 * popups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, related cases grouped.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Damage_IsReducedByDefRolledClampedAndKills()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController warrior = Game.Fighter("Warrior"), boss = Game.Fighter("Boss");
        warrior.hp = 300;
        // An amount of 30 leaves hp at 300, so a hit this small is fully absorbed.
        Game.Cast(Game.Skill(30), warrior);
        Assert.Equal(300, warrior.hp);
        // The outcome is rolled, so each check repeats twenty times. A hit of 140 must remove 75
        // to 125 hp, and a heal of 100 must add 75 to 125.
        for (int i = 0; i < 20; i++)
        {
            warrior.hp = 300;
            Game.Cast(Game.Skill(140), warrior);
            Assert.InRange(warrior.hp, 300 - 125, 300 - 75);
            warrior.hp = 300;
            Game.Cast(Game.Skill(-100), warrior);
            Assert.InRange(warrior.hp, 375, 425);
            boss.hp = 1000;
            // The assertion is on the attacker: attacking the warrior costs the boss 45 to 75 hp.
            // The same attack on the healer below leaves the boss at 1000.
            Game.Call(boss, "AttackAuto", warrior);
            Assert.InRange(boss.hp, 1000 - 75, 1000 - 45);
        }
        boss.hp = 1000;
        Game.Call(boss, "AttackAuto", Game.Fighter("Healer"));
        Assert.Equal(1000, boss.hp);
        // A heal of 1000 stops at 600, and a hit of 10000 stops at 0 and sets isDead, so hp is
        // held within both ends.
        Game.Cast(Game.Skill(-1000), warrior);
        Assert.Equal(600, warrior.hp);
        Game.Cast(Game.Skill(10000), warrior);
        Assert.Equal(0, warrior.hp);
        Assert.True(warrior.isDead);
    }

    [Fact]
    public void Skills_SpendMpAfterPreCastAddCooldownsReviveAndApplyStatus()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController healer = Game.Fighter("Healer"), warrior = Game.Fighter("Warrior");
        Skill heal = healer.skills[0];
        // With 20 mp the heal does nothing, not even set a cooldown. With 100 mp it sets the cast
        // skill's cooldown to 3 and the others to 1. Mana stays at 100 until the half-second wait,
        // then reads 70 to 73.
        healer.mp = 20;
        healer.UseSkillPublic(heal, 0, warrior);
        Assert.All(healer.skillsCD, cd => Assert.Equal(0, cd));
        healer.mp = 100;
        healer.UseSkillPublic(heal, 0, warrior);
        Assert.Equal(new[] { 3f, 1f, 1f, 1f }, healer.skillsCD);
        Assert.Equal(100, healer.mp);
        Host.Wait(0.5f);
        Assert.InRange(healer.mp, 70, 73);
        healer.UseSkillPublic(heal, 0, warrior);
        // Casting while cooling adds to what remains: 2.5 + 3 = 5.5 and 0.5 + 1 = 1.5.
        Assert.Equal(5.5f, healer.skillsCD[0], 2);
        Assert.Equal(1.5f, healer.skillsCD[1], 2);

        // A dead target ignores a plain heal. Only the resurrection flag revives it, giving 75 to
        // 125 hp.
        warrior.hp = 0;
        warrior.isDead = true;
        Game.Cast(Game.Skill(-100), warrior);
        Assert.Equal(0, warrior.hp);
        Game.Cast(Game.Skill(-100, ("resurrection", true)), warrior);
        Assert.False(warrior.isDead);
        Assert.InRange(warrior.hp, 75, 125);

        // A one-second debuff halves agility. Repelling it empties the debuffs list, yet agi stays
        // at 0.5 until the effect time runs out.
        StatusEffect slow = ScriptableObject.CreateInstance<StatusEffect>();
        slow.isBuff = false;
        slow.effectiveTime = 1;
        slow.deltaAgi = -0.5f;
        Game.Cast(Game.Skill(0, ("statusEffect", slow)), warrior);
        Assert.Equal(0.5f, warrior.agi);
        List<StatusEffect> debuffs = Game.Field<List<StatusEffect>>(warrior, "debuffs");
        Assert.Single(debuffs);
        Game.Cast(Game.Skill(0, ("repellDebuff", true)), warrior);
        Assert.Empty(debuffs);
        Assert.Equal(0.5f, warrior.agi);
        Host.Wait(1f);
        Assert.Equal(1f, warrior.agi);
    }

    [Fact]
    public void Npcs_PickOnlyLiveTargetsAndAutoSkillsSetTheirCooldown()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController boss = Game.Fighter("Boss");
        // With the other allies dead, PickTarget must return the healer every time. Once all are
        // dead it returns null.
        Game.Fighter("Warrior").isDead = true;
        Game.Fighter("Mage").isDead = true;
        for (int i = 0; i < 20; i++)
        {
            Assert.Same(Game.Fighter("Healer"), Game.Call(boss, "PickTarget"));
        }
        Game.Fighter("Healer").isDead = true;
        Assert.Null(Game.Call(boss, "PickTarget"));

        float mp = boss.mp;
        // The existing cooldown of 10 is replaced, not added to: the auto skill leaves 8 and the
        // other skill 1. Mana drops by 50 only after the wait.
        boss.skillsCD[0] = 10;
        boss.StartCoroutine((IEnumerator)Game.Call(boss, "UseSkillAuto", boss.skills[0], 0));
        Assert.Equal(new[] { 8f, 1f }, boss.skillsCD);
        Host.Wait(0.5f);
        Assert.Equal(mp - 50, boss.mp);
    }

    [Fact]
    public void Popups_TakeTheirTypeFromTheAmount()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        BattleManager battle = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        // Game.Output captures the printed log, and four of the six calls must log a hit sound.
        string sounds = Game.Output(() =>
        {
            battle.DealDamageToCharacter(BattleCharacterName.Warrior, -40);
            battle.DealDamageToCharacter(BattleCharacterName.Warrior, 100);
            battle.DealDamageToCharacter(BattleCharacterName.Warrior, 101);
            battle.DealDamageToCharacter(BattleCharacterName.Warrior, 500);
            battle.DealDamageToCharacter(BattleCharacterName.Boss, 501);
            battle.GiveManaToCharacter(BattleCharacterName.Mage, 40);
        });
        Assert.Equal(4, sounds.Split("[sound] hit").Length - 1);
        string Shown(string popup) => string.Join(" ", Engine.Objects.Where(g => g.name == popup + "(Clone)").Select(g => g.GetComponentInChildren<TextMesh>().text + " " + g.transform.position));
        // Popup kind follows the amount. A negative amount shows a heal with its absolute value.
        // Up to 100 is small, 101 to 500 medium, and 501 huge. Warrior popups sit at (-3, 1.5),
        // the boss's at (1, 0) and mana at (-3, -2).
        Assert.Equal("40 (-3.00, 1.50, 0.00)", Shown("Heal Popup"));
        Assert.Equal("100 (-3.00, 1.50, 0.00)", Shown("Small Damage"));
        Assert.Equal("101 (-3.00, 1.50, 0.00) 500 (-3.00, 1.50, 0.00)", Shown("Medium Damage"));
        Assert.Equal("501 (1.00, 0.00, 0.00)", Shown("Huge Damage"));
        Assert.Equal("40 (-3.00, -2.00, 0.00)", Shown("Mana Popup"));
    }

    [Fact]
    public void Result_LossNeedsEveryNpcAllyDead()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        Game.Fighter("Warrior").isDead = true;
        Game.Fighter("Healer").isDead = true;
        // One frame lets the result check run. With the mage still alive, neither popup may
        // appear.
        Engine.Frame();
        Assert.Null(GameObject.Find("Lose Popup"));
        Assert.Null(GameObject.Find("Win Popup"));
    }

    [Fact]
    public void Icons_IgnoreClicksWhileCoolingAndOffNpcs()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController healer = Game.Fighter("Healer");
        // Picking the boss as the heal's target locks skills without casting. Once the heal is
        // cooling, clicking it unlocks, and Group Heal spends no mana.
        Host.Click("Heal");
        Host.Click("Boss");
        Assert.True(healer.lockSkills);
        Assert.All(healer.skillsCD, cd => Assert.Equal(0, cd));
        Host.Click("Warrior");
        Host.Wait(0.52f);
        float mp = healer.mp;
        Host.Click("Heal");
        Assert.False(healer.lockSkills);
        Host.Click("Group Heal");
        Host.Wait(0.6f);
        Assert.InRange(healer.mp, mp, mp + 4);
    }
}
