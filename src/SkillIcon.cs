/*
 * One skill button in the player's bar. SkillIconSet assigns skill, cc and skillIndex in its
 * Awake, which runs before this Start fills the tooltip and images. Each frame, Update reads
 * cc.skillsCD[skillIndex] to drive the cooldown overlay and text. A click either casts a global
 * skill on the caster at once, or locks skills and queues a cast on the chosen target.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Skill skill;
    public PlayerController cc;
    public int skillIndex;

    public Image coolDownOverlay;
    public TextMeshProUGUI coolDownTimeText;

    public Image[] skillImages = new Image[2];
    public GameObject infobox;
    public TextMeshProUGUI skillNameText;
    public TextMeshProUGUI skillInfoText;
    public TextMeshProUGUI mpText;


    private bool skillEnabled = false;
    /// <summary>
    /// Largest cooldown seen since it last reached zero; it serves as the fill denominator and as
    /// the gate for clicks, which require it to be 0.
    /// </summary>
    public float cdTimeThreshold = 0f;

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowSkillInfo();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideSkillInfo();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Global skills skip the lock check and target the caster itself.
        if (cdTimeThreshold <= 0f && skill.isGlobal == true)
        {
            cc.UseSkillPublic(skill, skillIndex, cc);
        }
        else if (cdTimeThreshold <= 0f && cc.lockSkills == false)
        {
            // Locking first stops other non-global icons from queuing a second cast; the queued
            // cast reads cc.chooseTarget when SkillToUse is invoked, not at click time.
            cc.lockSkills = true;

            if (skillEnabled && cc.lockSkills == true)
            {
                cc.SkillToUse += () =>
                {
                    cc.UseSkillPublic(skill, skillIndex, cc.chooseTarget.GetComponent<CharacterController>());
                };
            }
        }
    }

    private void ShowSkillInfo()
    {
        infobox.gameObject.SetActive(true);
    }

    private void HideSkillInfo()
    {
        infobox.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        infobox.gameObject.SetActive(false);
        if (skill != null && cc != null)
        {
            skillEnabled = true;
            if (skill.skillImage != null)
            {
                skillImages[0].sprite = skill.skillImage;
                skillImages[1].sprite = skill.skillImage;
            }
            skillNameText.text = skill.skillName;
            skillInfoText.text = skill.skillInfo;
            mpText.text = "MP Cost: " + skill.mpCost.ToString();
            cdTimeThreshold = 0f;
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (skill != null && cc != null)
        {
            float coolDownTime = cc.skillsCD[skillIndex];
            if (coolDownTime > cdTimeThreshold)
            {
                cdTimeThreshold = coolDownTime;
            }

            if (coolDownTime == 0f)
            {
                // While skills are locked, a ready icon stays fully covered, and the threshold is
                // reset to 0 only once the lock is released.
                if (cc.lockSkills)
                {
                    coolDownOverlay.gameObject.SetActive(true);
                    coolDownOverlay.fillAmount = 1f;
                    coolDownTimeText.text = "";
                }
                else
                {
                    skillEnabled = true;
                    cdTimeThreshold = 0f;
                    coolDownOverlay.gameObject.SetActive(false);
                    coolDownTimeText.gameObject.SetActive(false);
                }

            }
            else
            {
                skillEnabled = false;
                coolDownOverlay.gameObject.SetActive(true);
                coolDownTimeText.gameObject.SetActive(true);

                coolDownTimeText.text = Mathf.RoundToInt(Mathf.Ceil(coolDownTime)).ToString();
                // For example, a cooldown starting at 4 sets the threshold to 4; with 1.5
                // remaining, the text shows 2 and the fill is 0.375.
                coolDownOverlay.fillAmount = coolDownTime / cdTimeThreshold;
            }


        }
    }
}
