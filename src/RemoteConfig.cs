/// <summary>
/// Tunable ad settings with their default values; nothing is fetched remotely.
/// </summary>
public class RemoteConfig
{
    public static RemoteConfig Instance;

    public int interstitial_level_show = 5;
    public int interstitial_pause_interval = 30; //秒

    static RemoteConfig()
    {
        Instance = new RemoteConfig();
    }
}
