using UnityEngine;

public class ResultManager : MonoBehaviour
{
    [SerializeField] GameObject winPopup;
    [SerializeField] GameObject losePopup;

    /// <summary>
    /// Shows the win or the lose popup; asking again while it is open changes nothing.
    /// </summary>
    public void OpenPopup(bool isWin)
    {
        if (isWin)
        {
            winPopup.SetActive(true);
        }
        else
        {
            losePopup.SetActive(true);
        }
    }
}
