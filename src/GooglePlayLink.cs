/*
 * Store button: on Android it opens the app's store listing built from Application.identifier, on
 * iPhone a fixed store link, and elsewhere it only plays the click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GooglePlayLink : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OpenGooglePlayPage);
    }

    public void OpenGooglePlayPage()
    {
        SoundManager.instance.playClick();
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/app/eldaro-paper-warriors/id0000000000?mt=8");
        }

    }
}
