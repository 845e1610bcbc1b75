/// <summary>
/// Data sent to AIController.onIsDead when prey die: their Income, the tag of the collider that
/// took the killing hit, and their PreyType.
/// </summary>
public class AIEventArgs : System.EventArgs
{
	public int income;
	public string tag;
	public AIController.PreyType type;
}
