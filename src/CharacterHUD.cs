/*
 * Shows one character's health and mana as two sliders, refreshed each frame from the controller
 * that CharaceterHUDManager passes in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterHUD : MonoBehaviour
{
    public BattleCharacterName characterName;
    CharacterController characterController;

    [SerializeField] Image icon;
    [SerializeField] Slider hpBar;
    [SerializeField] Slider mpBar;

    public void GiveCCReference(CharacterController cc)
    {
        characterController = cc;
    }
    /// <summary>
    /// Needs GiveCCReference to have been called before the first frame runs.
    /// </summary>
    private void Update()
    {
        // hp 30 of maxHP 120 gives 0.25 on the slider.
        hpBar.value = characterController.hp / characterController.maxHP;
        mpBar.value = characterController.mp / characterController.maxMP;
    }
}
