/*
 * On its first frame this turns the prefab's preset text into a chat line; for example, sender P1
 * and text gg give "P1 : gg".
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatRoomMessage : MonoBehaviour
{
    public string senderName;
    [SerializeField] Text text;
    [SerializeField] Image Emoji;

    void Start()
    {
        text.text = senderName + " : " + text.text;

    }
    void Update() { }
}
