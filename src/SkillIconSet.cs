using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hands each icon its skill, index and controller in Awake, before the icons read them in Start.
/// </summary>
public class SkillIconSet : MonoBehaviour
{
    public PlayerController cc;
    public SkillIcon[] skillIcons;
    // Start is called before the first frame update
    void Awake()
    {
        if (cc != null)
        {
            // Loops over the skills, so there must be at least as many icons as skills; extra
            // icons stay unwired.
            for (int i = 0; i < cc.skills.Length; i++)
            {
                skillIcons[i].cc = cc;
                skillIcons[i].skill = cc.skills[i];
                skillIcons[i].skillIndex = i;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
