/*
 * Each test loads a scene through Game.Load, where build index 0 is the title and 1 the battle as
 * the assertions show, and may freeze named fighters so that only the test moves their numbers. It
 * then drives time with Engine.Frame or Host.Wait, acts through Host.Click and Host.Point, and
 * checks objects found by name, often by their timing. Application.hasQuit, Engine.FrameTime and
 * CFX_Demo_RotateCamera.rotating are static, so the tests that change them set them back, and the
 * assembly runs tests one at a time.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of shared/jobs.md, through the scenes that host/ builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void J01_TitleStartsTheBattleAndQuitEnds()
    {
        Game.Load(0);
        Host.Click("Quit");
        // Quit only sets this static flag and nothing here clears it, so it is reset by hand
        // before the flag can leak into later tests.
        Assert.True(Application.hasQuit);
        Application.hasQuit = false;
        Host.Click("Start");
        // The title's Start button is gone and the battle's Boss exists as soon as Click returns,
        // so the scene change is expected to be complete by then.
        Assert.Null(GameObject.Find("Start"));
        Assert.NotNull(GameObject.Find("Boss"));
    }

    [Fact]
    public void J02_ResultButtonGoesBackToTitle()
    {
        Game.Load(1);
        Game.Fighter("Boss").isDead = true;
        // The result screen with its Back button only appears after a frame has seen the dead
        // boss.
        Engine.Frame();
        Assert.True(Host.Click("Back"));
        Assert.NotNull(GameObject.Find("Start"));
        Assert.Null(GameObject.Find("Boss"));
    }

    [Fact]
    public void J03_HudShowsHpAndMpOfItsFighter()
    {
        Game.Load(1, "Boss", "Warrior");
        CharacterController warrior = Game.Fighter("Warrior");
        warrior.hp = 150;
        warrior.mp = 30;
        Engine.Frame();
        Slider[] bars = GameObject.Find("Warrior HUD").GetComponentsInChildren<Slider>();
        // At 150 HP a quarter-full bar implies a 600 maximum, and at 30 MP a half bar implies 60.
        // The warrior is frozen, so neither value regenerates before the HUD frame, and the
        // comparison allows three decimals.
        Assert.Equal(0.25f, bars[0].value, 3);
        Assert.Equal(0.5f, bars[1].value, 3);
    }

    [Fact]
    public void J04_NpcsFightOnTheirOwn()
    {
        Game.Load(1);
        CharacterController boss = Game.Fighter("Boss");
        CharacterController[] allies = { Game.Fighter("Healer"), Game.Fighter("Warrior"), Game.Fighter("Mage") };
        // Nobody is frozen here, so every fighter acts for 20 seconds, and their console lines are
        // captured to check both sides attacked.
        string log = Game.Output(() => Host.Wait(20));
        Assert.True(boss.hp < boss.maxHP);
        Assert.True(allies.Sum(a => a.hp) < allies.Sum(a => a.maxHP));
        Assert.Contains("Boss   Attack!!", log);
        Assert.Contains("Warrior   Attack!!", log);
    }

    [Fact]
    public void J05_PlayerHealsTheClickedAlly()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController healer = Game.Fighter("Healer"), warrior = Game.Fighter("Warrior");
        warrior.hp = 100;
        float mp = healer.mp;
        Host.Click("Heal");
        Host.Click("Warrior");
        // At 0.46 seconds the heal has not landed but the healer's MP has already regenerated; by
        // 0.5 seconds the heal adds 150 give or take 25 percent (212.5 to 287.5 HP), and MP sits
        // 30 below the start, less up to 3 regenerated.
        Host.Wait(0.46f);
        Assert.Equal(100, warrior.hp);
        Assert.True(healer.mp > mp);
        Host.Wait(0.04f);
        Assert.InRange(warrior.hp, 100 + 150 * 0.75f, 100 + 150 * 1.25f);
        Assert.InRange(healer.mp, mp - 30, mp - 27);
        // Every entry of skillsCD is above zero after one heal, not only the heal's.
        Assert.All(healer.skillsCD, cd => Assert.True(cd > 0));

        // At 200 frames a second the click on the Warrior lands in a frame with no physics step.
        Engine.FrameTime = 0.005f;
        // Five seconds give the first cast's cooldowns time to end before the second heal.
        Host.Wait(5);
        warrior.hp = 100;
        Host.Click("Heal");
        Host.Click("Warrior");
        Host.Wait(0.6f);
        // FrameTime is restored before the assertion so that a failure cannot leave the faster
        // frame rate for later tests.
        Engine.FrameTime = Engine.FixedTime;
        Assert.True(warrior.hp > 100);
    }

    [Fact]
    public void J06_GlobalSkillHealsEveryTargetAtOnce()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController warrior = Game.Fighter("Warrior"), mage = Game.Fighter("Mage");
        warrior.hp = 100;
        mage.hp = 100;
        Host.Click("Group Heal");
        // No ally is clicked: after half a second both hurt allies have gained between 60 and 100
        // HP.
        Host.Wait(0.5f);
        Assert.InRange(warrior.hp, 160, 200);
        Assert.InRange(mage.hp, 160, 200);
    }

    [Fact]
    public void J07_SkillIconsShowInfoCooldownAndLock()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        // The Cost text exists only while an icon is hovered; Point invokes the handler on the
        // named icon with null event data.
        Assert.Null(GameObject.Find("Cost"));
        Host.Point<SkillIcon>("Heal", icon => icon.OnPointerEnter(null));
        Assert.Equal("Heal", GameObject.Find("Name").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("MP Cost: 30", GameObject.Find("Cost").GetComponent<TextMeshProUGUI>().text);
        Host.Point<SkillIcon>("Heal", icon => icon.OnPointerExit(null));
        Assert.Null(GameObject.Find("Cost"));

        SkillIcon heal = GameObject.Find("Heal").GetComponent<SkillIcon>(), mana = GameObject.Find("Mana Flow").GetComponent<SkillIcon>();
        Host.Click("Heal");
        Host.Click("Warrior");
        Host.Wait(0.7f);
        // At 0.7 seconds the heal's overlay is 70 to 90 percent full and shows 3, while Mana Flow,
        // never cast, also shows 1.
        Assert.InRange(heal.coolDownOverlay.fillAmount, 0.7f, 0.9f);
        Assert.Equal("3", heal.coolDownTimeText.text);
        Assert.Equal("1", mana.coolDownTimeText.text);
        Host.Wait(0.4f);
        // At 1.1 seconds a click on Mana Flow leaves its overlay shown and full with no countdown
        // text.
        Host.Click("Mana Flow");
        Assert.True(mana.coolDownOverlay.gameObject.activeSelf);
        Assert.Equal(1f, mana.coolDownOverlay.fillAmount);
        Assert.Equal("", mana.coolDownTimeText.text);
    }

    [Fact]
    public void J08_DamagePopupShowsShakesAndGoes()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        Vector3 camera = Camera.main.transform.position;
        // The damage goes straight to the Warrior, so the only console line expected from it is
        // the hit sound.
        string sound = Game.Output(() => GameObject.Find("BattleManager").GetComponent<BattleManager>().DealDamageToCharacter(BattleCharacterName.Warrior, 300));
        Assert.Contains("[sound] hit", sound);
        GameObject popup = GameObject.Find("Medium Damage(Clone)");
        Assert.Equal("300", popup.GetComponentInChildren<TextMesh>().text);
        // Positions are compared through ToString, that is to two decimals.
        Assert.Equal(Game.Fighter("Warrior").transform.position.ToString(), popup.transform.position.ToString());
        Host.Wait(0.2f);
        Assert.True((Camera.main.transform.position - camera).magnitude > 0.001f);
        // At 1.96 seconds the popup still exists and by 2.06 seconds it is gone, while the camera
        // shake has settled within 0.01 of its start.
        Host.Wait(1.76f);
        Assert.NotNull(GameObject.Find("Medium Damage(Clone)"));
        Host.Wait(0.1f);
        Assert.Null(GameObject.Find("Medium Damage(Clone)"));
        Assert.True((Camera.main.transform.position - camera).magnitude < 0.01f);
        // A camera pushed one unit aside returns to its start within a second, so it keeps pulling
        // back to that point.
        Camera.main.transform.position += Vector3.right;
        Host.Wait(1);
        Assert.True((Camera.main.transform.position - camera).magnitude < 0.01f);
    }

    [Fact]
    public void J09_HurtAllyPostsInChatThenKeepsQuiet()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        GameObject content = GameObject.Find("Content");
        Game.Fighter("Warrior").hp = 300;
        Game.Fighter("Mage").hp = 250;
        Host.Wait(0.04f);
        // Warrior at 300 of 600 HP posts one line within 0.04 seconds; a second line is held back
        // until between 4.94 and 5.14 seconds.
        Assert.StartsWith("Warrior : ", Assert.Single(content.GetComponentsInChildren<Text>()).text);
        Host.Wait(4.9f);
        Assert.Single(content.GetComponentsInChildren<Text>());
        Host.Wait(0.2f);
        Assert.Equal(2, content.GetComponentsInChildren<Text>().Length);
    }

    [Fact]
    public void J10_BossDeadWinsAndAlliesDeadLose()
    {
        Game.Load(1);
        Game.Fighter("Warrior").isDead = true;
        Game.Fighter("Mage").isDead = true;
        // The healer is still alive, yet losing both other allies brings the Lose popup.
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Lose Popup"));
        Assert.Null(GameObject.Find("Win Popup"));
        Game.Fighter("Boss").isDead = true;
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Win Popup"));
    }

    [Fact]
    public void J11_SkillEffectsAppearAtTheirTargetAndGo()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController boss = Game.Fighter("Boss"), warrior = Game.Fighter("Warrior");
        Assert.Contains("[sound] heal", Game.Output(() => Game.Effect("Healer", 0, warrior)));
        GameObject heal = GameObject.Find("HealEffect(Clone)");
        Assert.Equal(warrior.transform.position.ToString(), heal.transform.position.ToString());
        // IsAlive(false) checks only the effect's own system, not its children.
        Assert.True(heal.GetComponent<ParticleSystem>().IsAlive(false));

        boss.UseSkillPublic(boss.skills[1], 1, warrior);
        Host.Wait(0.52f);
        GameObject fire = GameObject.Find("FireEffect(Clone)");
        // Parented to the Warrior, the fire follows it when the Warrior moves.
        Assert.Same(warrior.transform, fire.transform.parent);
        warrior.transform.position += new Vector3(1, 0, 0);
        Assert.Equal(warrior.transform.position.ToString(), fire.transform.position.ToString());
        // Counted from the heal's frame: the heal effect lasts until between 3.92 and 4.02
        // seconds, and the fire until between 5.42 and 5.52.
        Host.Wait(3.4f);
        Assert.NotNull(GameObject.Find("HealEffect(Clone)"));
        Host.Wait(0.1f);
        Assert.Null(GameObject.Find("HealEffect(Clone)"));
        Host.Wait(1.4f);
        Assert.NotNull(GameObject.Find("FireEffect(Clone)"));
        Host.Wait(0.1f);
        Assert.Null(GameObject.Find("FireEffect(Clone)"));

        Assert.Contains("[sound] hurt", Game.Output(() => Game.Effect("Warrior", 0, warrior)));
        // The hurt effect goes between 0.44 and 0.54 seconds after it lands.
        Host.Wait(0.44f);
        Assert.NotNull(GameObject.Find("HurtEffect(Clone)"));
        Host.Wait(0.1f);
        Assert.Null(GameObject.Find("HurtEffect(Clone)"));
        Assert.Contains("[sound] dead", Game.Output(() => Game.Effect("Mage", 0, warrior)));
    }

    [Fact]
    public void J12_SoundPlaysItsClipOnce()
    {
        Game.Load(1);
        // Exactly one printed line shows the clip played once.
        Assert.Equal("[sound] hurt\n", Game.Output(() => AudioManager.Instance.PlayAudioId(AudioId.hurt)));
    }

    [Fact]
    public void J13_ParticlesCleanUpWhenDead()
    {
        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController warrior = Game.Fighter("Warrior");
        Game.Effect("Healer", 0, warrior);
        Game.Effect("Mage", 0, warrior);
        Game.Effect("Boss", 1, warrior);
        GameObject sparkles = GameObject.Find("Sparkles"), smoke = GameObject.Find("Smoke");
        // At 1.2 seconds Sparkles is active and DeadEffect exists; by 1.6 Sparkles is deactivated
        // and DeadEffect destroyed while HealEffect remains.
        Host.Wait(1.2f);
        Assert.True(sparkles.activeSelf);
        Assert.NotNull(GameObject.Find("DeadEffect(Clone)"));
        Host.Wait(0.4f);
        Assert.False(sparkles.activeSelf);
        Assert.NotNull(GameObject.Find("HealEffect(Clone)"));
        Assert.Null(GameObject.Find("DeadEffect(Clone)"));
        Assert.True(smoke.GetComponent<CFX_Demo_Translate>().enabled);
        // Smoke's mover is switched off between 1.6 and 2.6 seconds, and by 3.6 its system is no
        // longer alive.
        Host.Wait(1f);
        Assert.False(smoke.GetComponent<CFX_Demo_Translate>().enabled);
        Host.Wait(1f);
        Assert.False(smoke.GetComponent<ParticleSystem>().IsAlive());
    }

    [Fact]
    public void J14_MotionHelpersMove()
    {
        Game.Load(0);
        Transform camera = Camera.main.transform, title = GameObject.Find("Title").transform;
        Vector3 start = camera.position, centre = new Vector3(0, 2, 0);
        float yaw = camera.eulerAngles.y;
        Host.Wait(1);
        // In one second the camera keeps its distance from the origin and turns 30 degrees of yaw,
        // while the title drifts at most about 0.07 from (0, 2, 0).
        Assert.Equal(start.magnitude, camera.position.magnitude, 3);
        Assert.Equal(30, camera.eulerAngles.y - yaw, 2);
        Assert.InRange((title.position - centre).magnitude, 0.001f, 0.0708f);
        CFX_Demo_RotateCamera.rotating = false;
        Vector3 still = camera.position;
        Host.Wait(1);
        // The static flag is set back before the assertion so that later tests still find the
        // camera turning.
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(still, camera.position);

        Game.Load(1, "Boss", "Warrior", "Mage");
        CharacterController warrior = Game.Fighter("Warrior");
        Game.Effect("Healer", 0, warrior);
        Game.Effect("Warrior", 0, warrior);
        Game.Effect("Boss", 1, warrior);
        Transform ring = GameObject.Find("Ring").transform, shards = GameObject.Find("Shards").transform, smoke = GameObject.Find("Smoke").transform;
        Vector3 shardsStart = shards.position, smokeStart = smoke.position;
        float ringStart = ring.eulerAngles.z;
        Host.Wait(0.2f);
        // 36 degrees in 0.2 seconds is 180 a second; the modulo handles a start near 360.
        Assert.Equal((ringStart + 36) % 360, ring.eulerAngles.z, 1);
        Assert.True(shards.position.y < shardsStart.y);
        // Smoke rises 0.1 in 0.2 seconds, half a unit a second.
        Assert.Equal(0.1f, smoke.position.y - smokeStart.y, 3);
        Vector3 turned = GameObject.Find("HurtEffect(Clone)").transform.eulerAngles;
        // An exact match works because eulerAngles rounds to four decimals, so tiny x and z come
        // back as 0; the hurt effect is turned about y alone, by a nonzero angle.
        Assert.Equal(new Vector3(0, turned.y, 0), turned);
        Assert.InRange(turned.y, 0.001f, 360);
    }
}
