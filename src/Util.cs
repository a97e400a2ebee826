using System;

public class Util
{
    /// <summary>
    /// Unix time in whole seconds.
    /// </summary>
    public static int GetCurrentTime()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
