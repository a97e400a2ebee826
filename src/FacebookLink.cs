/*
 * Wires its own Button to play the click sound and open a fixed social media page in the browser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FacebookLink : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OpenFacebookPage);
    }

    public void OpenFacebookPage()
    {
        SoundManager.instance.playClick();
        Application.OpenURL("https://www.facebook.com/MelneZa");
    }
}
