/// <summary>
/// Declares no members; everything it has comes from Manager&lt;Debugger&gt;.
/// </summary>
public class Debugger : Manager<Debugger>
{
}
