/// <summary>
/// Where an interstitial is shown from.
/// </summary>
public enum InterstitialFrom
{
    levelFinish,
    wakeup
}
