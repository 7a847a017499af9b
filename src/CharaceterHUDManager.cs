/*
 * Connects each HUD panel found under this object to the battle character whose name it shows.
 * Initialization walks every HUD and compares its characterName with each ally and with the boss.
 * It hands the matching controller to that HUD, which then reads the values itself every frame.
 */
using UnityEngine;

public class CharaceterHUDManager : MonoBehaviour
{
    [SerializeField] CharacterHUD[] charactersHUDs;
    [SerializeField] GameObject AlliesParentGO;
    [SerializeField] CharacterController[] characterInfos;
    /// <summary>
    /// Runs in the editor when the component loads or a value is edited, so both arrays are
    /// refilled from the hierarchy; AlliesParentGO must be assigned first.
    /// </summary>
    void OnValidate()
    {
        charactersHUDs = GetComponentsInChildren<CharacterHUD>();
        characterInfos = AlliesParentGO.GetComponentsInChildren<CharacterController>();
    }
    public void Initialization(CharacterController[] alliesData, CharacterController bossData)
    {
        foreach (CharacterHUD hud in charactersHUDs)
        {
            foreach (CharacterController cc in alliesData)
            {
                if (hud.characterName == cc.battleCharacterName)
                {
                    hud.GiveCCReference(cc);
                }
            }
            if (hud.characterName == bossData.battleCharacterName)
            {
                hud.GiveCCReference(bossData);
            }
        }
    }
    public void DealDamageToCharacter(BattleCharacterName name, int damageAmount)
    {
        foreach (CharacterHUD hud in charactersHUDs)
        {
            if (hud.characterName == name)
            {
            }
        }
    }
    public void ManaRegain(BattleCharacterName name, int mpAmount)
    {
        foreach (CharacterHUD hud in charactersHUDs)
        {
            if (hud.characterName == name)
            {
            }
        }
    }

}
