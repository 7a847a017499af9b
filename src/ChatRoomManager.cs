/*
 * Spawns chat bubbles into a content parent. CreateChatMessage picks a prefab by message type and
 * instantiates it under ContentParent. It then writes the sender onto the clone's ChatRoomMessage,
 * which builds the final line in its own Start.
 */
using UnityEngine;

public class ChatRoomManager : MonoBehaviour
{
    [SerializeField] Transform ContentParent;
    [Space]
    [SerializeField] GameObject HealMeFirstPrefabs;
    [SerializeField] GameObject UseYourSkills;
    [SerializeField] GameObject Noob;
    [SerializeField] GameObject SlowHand;
    [SerializeField] GameObject HealTheWrongGuy;
    [SerializeField] GameObject RecoverStun;
    [SerializeField] GameObject AssBurning;
    [SerializeField] GameObject HealMeFirstPrefabs7;
    [SerializeField] GameObject HealMeFirstPrefabs8;
    [SerializeField] GameObject HealMeFirstPrefabs9;

    void Start()
    {

    }
    /// <summary>
    /// Each case clones its own prefab, so the new bubble lands as the last child of ContentParent;
    /// the prefab must carry a ChatRoomMessage component for the name to be set.
    /// </summary>
    public void CreateChatMessage(string senderName, ChatRoomMessageType type)
    {
        // A type without a case matches nothing here, so no bubble is created.
        switch (type)
        {
            case ChatRoomMessageType.HealMeFirst:
                // The two-argument Instantiate places the clone relative to ContentParent, using
                // the prefab's own local layout.
                GameObject HMFObj = Instantiate(HealMeFirstPrefabs, ContentParent);
                ChatRoomMessage CRMHMS = HMFObj.GetComponent<ChatRoomMessage>();
                // This is set right after Instantiate and before the clone's Start runs, so the
                // name is already in place when ChatRoomMessage prefixes its text.
                CRMHMS.senderName = senderName;
                break;
            case ChatRoomMessageType.UseYourSkills:
                GameObject UYSObj = Instantiate(UseYourSkills, ContentParent);
                ChatRoomMessage UYS = UYSObj.GetComponent<ChatRoomMessage>();
                UYS.senderName = senderName;
                break;
            case ChatRoomMessageType.Noob:
                GameObject NOOBObj = Instantiate(Noob, ContentParent);
                ChatRoomMessage NOOB = NOOBObj.GetComponent<ChatRoomMessage>();
                NOOB.senderName = senderName;
                break;
            case ChatRoomMessageType.SlowHand:
                GameObject SLOWHANDObj = Instantiate(SlowHand, ContentParent);
                ChatRoomMessage SLOWHAND = SLOWHANDObj.GetComponent<ChatRoomMessage>();
                SLOWHAND.senderName = senderName;
                break;
            case ChatRoomMessageType.HealTheWrongGuy:
                GameObject HTWGObj = Instantiate(HealTheWrongGuy, ContentParent);
                ChatRoomMessage HTWG = HTWGObj.GetComponent<ChatRoomMessage>();
                HTWG.senderName = senderName;
                break;
            case ChatRoomMessageType.RecoverStun:
                GameObject RSObj = Instantiate(RecoverStun, ContentParent);
                ChatRoomMessage RS = RSObj.GetComponent<ChatRoomMessage>();
                RS.senderName = senderName;
                break;
            case ChatRoomMessageType.AssBurning:
                GameObject ABObj = Instantiate(AssBurning, ContentParent);
                ChatRoomMessage AB = ABObj.GetComponent<ChatRoomMessage>();
                AB.senderName = senderName;
                break;
        };
    }
}
