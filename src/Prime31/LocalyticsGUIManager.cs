/*
 * Empty MonoBehaviourGUI subclass with no behaviour of its own.
 */
using UnityEngine;


namespace Prime31
{
	public class LocalyticsGUIManager : MonoBehaviourGUI
	{
	}
}
