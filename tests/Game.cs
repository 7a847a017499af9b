using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes that host/ builds and reaches into the game's objects.
/// </summary>
static class Game
{
    /// <summary>
    /// Loads the scene and runs its first frame; the fighters named still neither act nor
    /// regenerate, so only the test moves their numbers.
    /// </summary>
    public static void Load(int buildIndex, params string[] still)
    {
        Scenes.Register();
        Engine.LoadScene(buildIndex);
        foreach (string name in still)
        {
            Fighter(name).enabled = false;
            Call(Fighter(name), "Start");
        }
        Engine.Frame();
    }

    public static CharacterController Fighter(string name) => GameObject.Find(name).GetComponent<CharacterController>();

    public static object Call(object target, string method, params object[] arguments) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);

    public static T Field<T>(object target, string field)
    {
        for (Type t = target.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
    }

    public static Skill Skill(float damage, params (string field, object value)[] fields)
    {
        Skill skill = ScriptableObject.CreateInstance<Skill>();
        skill.name = "Test";
        skill.damage = damage;
        skill.mpCost = 0;
        skill.preCastTime = 0;
        skill.postCastTime = 0;
        skill.coolDownTime = 0;
        foreach ((string field, object value) in fields) typeof(Skill).GetField(field).SetValue(skill, value);
        return skill;
    }

    /// <summary>
    /// The healer casts at once, and the cast lands in the next frame.
    /// </summary>
    public static void Cast(Skill skill, CharacterController target)
    {
        Fighter("Healer").UseSkillPublic(skill, 0, target);
        Engine.Frame();
    }

    /// <summary>
    /// Shows the effect of that fighter's skill on the target, from a cast that lands at once.
    /// </summary>
    public static void Effect(string fighter, int skill, CharacterController target)
    {
        Cast(Skill(0, ("skillEffectPrefab", Fighter(fighter).skills[skill].skillEffectPrefab)), target);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
