/// <summary>
/// The fighter the player controls.
/// </summary>
public class ManPlayer : Man
{
}
