using UnityEngine;

public class VisualEffectManager : MonoBehaviour
{
    /// <summary>
    /// Puts a copy of the skill's effect prefab at the target and starts whichever effect it
    /// carries; a skill with no prefab shows nothing.
    /// </summary>
    public void CreatePartical(Transform target, Skill skill)
    {
        if (skill.skillEffectPrefab == null)
        {
            return;
        }
        GameObject effect = Instantiate(skill.skillEffectPrefab, target.position, Quaternion.identity);

        FireEffect fire = effect.GetComponent<FireEffect>();
        if (fire != null)
        {
            fire.Init(target);
        }
        HealEffect heal = effect.GetComponent<HealEffect>();
        if (heal != null)
        {
            heal.Init(target.position);
        }
        HurtEffect hurt = effect.GetComponent<HurtEffect>();
        if (hurt != null)
        {
            hurt.Init(target.position);
        }
        DeadEffect dead = effect.GetComponent<DeadEffect>();
        if (dead != null)
        {
            dead.Init(target.position);
        }
    }
}
