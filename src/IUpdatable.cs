/*
 * Something that is not a MonoBehaviour (a screen, a sound) and gets its Update called each frame
 * once registered with the UpdateManager.
 */
public interface IUpdatable
{
	void Update();
}
