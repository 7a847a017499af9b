/*
 * Runs one battle scene. Start hands the allies and the boss to the HUD, and each frame lets hurt
 * allies post a chat message and checks for a loss or a win. Characters report what happens to
 * them through DealDamageToCharacter and GiveManaToCharacter, passing their own
 * battleCharacterName. That name chooses which HUD entry is updated and which characters'
 * positions get a floating number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour
{
    [SerializeField] private CharaceterHUDManager characeterHUDManager;
    [SerializeField] private ShowDamageManager showDamageManager;
    [SerializeField] private ChatRoomManager chatRoomManager;
    [SerializeField] private ResultManager resultManager;
    [SerializeField] private CharacterController[] allies;
    [SerializeField] private CharacterController boss;
    public int testDamage;

    private void Start()
    {
        Initialization(allies, boss);
    }

    private void Initialization(CharacterController[] alliesData, CharacterController bossData)
    {
        characeterHUDManager.Initialization(alliesData, bossData);
    }

    private void Update()
    {
        // Each ally that is not muted gets a random message type, drawn from the integer range 0
        // to 6, before its health is checked.
        foreach (CharacterController cc in allies)
        {
            if (cc.shutUp == false)
            {
                ChatRoomMessageType randomType = ChatRoomMessageType.AssBurning;
                switch (Random.Range(0, 7))
                {
                    case 0: randomType = ChatRoomMessageType.AssBurning; break;
                    case 1: randomType = ChatRoomMessageType.HealMeFirst; break;
                    case 2: randomType = ChatRoomMessageType.HealTheWrongGuy; break;
                    case 3: randomType = ChatRoomMessageType.Noob; break;
                    case 4: randomType = ChatRoomMessageType.RecoverStun; break;
                    case 5: randomType = ChatRoomMessageType.SlowHand; break;
                    case 6: randomType = ChatRoomMessageType.UseYourSkills; break;
                }
                // All three thresholds run the same two calls, so any ally below 60% of maxHP
                // speaks. For example, hp 50 and maxHP 100 gives 0.5, which is under 0.6, so it
                // posts.
                if (cc.hp / cc.maxHP < 0.2f)
                {
                    chatRoomManager.CreateChatMessage(cc.characterName, randomType);
                    // The coroutine sets shutUp before its first yield, so the next frame already
                    // skips this ally. Each ally therefore posts at most once every five seconds.
                    StartCoroutine(ShutCharUp(cc));
                }
                else if (cc.hp / cc.maxHP < 0.4f)
                {
                    chatRoomManager.CreateChatMessage(cc.characterName, randomType);
                    StartCoroutine(ShutCharUp(cc));
                }
                else if (cc.hp / cc.maxHP < 0.6f)
                {
                    chatRoomManager.CreateChatMessage(cc.characterName, randomType);
                    StartCoroutine(ShutCharUp(cc));
                }
            }
        }

        // Player-type allies are ignored, so the battle is lost once every non-Player ally is
        // dead. An empty allies array counts as lost at once.
        bool isLose = true;

        for (int i = 0; i < allies.Length; i++)
        {
            if (allies[i].isDead == false && allies[i].characterType != CharacterController.CharacterType.Player)
            {
                isLose = false;
                break;
            }
        }

        // Both result checks run every frame, so OpenPopup is called again on each frame while its
        // condition holds. Both checks can fire in the same frame.
        if (isLose == true)
        {
            resultManager.OpenPopup(false);
            print("end battle");
        }

        if (boss.isDead == true)
        {
            resultManager.OpenPopup(true);
            print("win battle");
        }
    }

    IEnumerator ShutCharUp(CharacterController cc)
    {
        cc.shutUp = true;
        yield return new WaitForSeconds(5.0f);
        cc.shutUp = false;
    }

    public void DealDamageToCharacter(BattleCharacterName name, int damageAmount)
    {
        // The amount picks the number style. A negative amount gives 0, 0 to 100 gives 1, 101 to
        // 500 gives 2 and above 500 gives 3. For example, 250 gives 2.
        int damageType = 0;
        if (damageAmount < 0)
        {
            damageType = 0;
            AudioManager.Instance.PlayAudioId(AudioId.hit);
        }
        else if (damageAmount <= 100)
        {
            damageType = 1;
            AudioManager.Instance.PlayAudioId(AudioId.hit);
        }
        else if (damageAmount <= 500)
        {
            damageType = 2;
            AudioManager.Instance.PlayAudioId(AudioId.hit);
        }
        else
        {
            // Amounts above 500 play no hit sound.
            damageType = 3;
        }

        characeterHUDManager.DealDamageToCharacter(name, damageAmount);

        // Every ally whose name matches shows the number at its own position.
        foreach (CharacterController cc in allies)
        {
            if (cc.battleCharacterName == name)
            {
                showDamageManager.ShowDamage(cc.gameObject.transform.position, damageAmount, damageType);
            }
        }

        if (boss.battleCharacterName == name)
        {
            // The boss's number is drawn 3 units to the left of its position on x.
            showDamageManager.ShowDamage(boss.gameObject.transform.position + new Vector3(-3f, 0f, 0f), damageAmount, damageType);
        }
    }

    public void GiveManaToCharacter(BattleCharacterName name, int Amount)
    {
        characeterHUDManager.ManaRegain(name, Amount);

        foreach (CharacterController cc in allies)
        {
            if (cc.battleCharacterName == name)
            {
                // Style 4 marks mana gain. Unlike damage, the boss's mana number uses no offset.
                showDamageManager.ShowDamage(cc.gameObject.transform.position, Amount, 4);
            }
        }

        if (boss.battleCharacterName == name)
        {
            showDamageManager.ShowDamage(boss.gameObject.transform.position, Amount, 4);
        }
    }
}
