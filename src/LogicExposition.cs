/*
 * The kind under which LogicExposeAttribute exposes a logic class; no kind is named in the code.
 */
public enum LogicExposition
{
}
