/*
 * One profile value as saved: the assembly-qualified name of its type and its data as text.
 */
public class ObjectWrapper
{
    public string type;
    public string data;
}
