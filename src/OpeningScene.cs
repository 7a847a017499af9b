/*
 * Title screen where Start loads the scene at build index 1 and Quit closes the application, which
 * has no effect inside the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OpeningScene : MonoBehaviour
{
    [SerializeField] Button StartButton;
    [SerializeField] Button QuitButton;
    // Start is called before the first frame update
    void Start()
    {
        StartButton.onClick.AddListener(OnClickStart);
        QuitButton.onClick.AddListener(OnClickQuit);
    }
    void OnClickStart()
    {
        SceneManager.LoadScene(1);
    }
    void OnClickQuit()
    {
        Application.Quit();
    }
}
