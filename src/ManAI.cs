/// <summary>
/// A fighter the game controls.
/// </summary>
public class ManAI : Man
{
}
