/*
 * Test menu drawn with the immediate-mode GUI, where each button fires one Localytics call with
 * fixed sample values so the wrapper can be tried on a device.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Prime31
{
	public class LocalyticsUIManager : MonoBehaviourGUI
	{
		void OnGUI()
		{
			// beginColumn opens a layout column that endColumn closes at the end of OnGUI, so the
			// buttons stack inside it.
			beginColumn();

			if( GUILayout.Button( "Init" ) )
			{
				Localytics.init();
			}
			
			if( GUILayout.Button( "Set Custom Dimensions" ) )
			{
				Localytics.setCustomDimension( 1, "the value" );
				Localytics.setCustomDimension( 2, "another value" );
			}
			
			if( GUILayout.Button( "Start Session" ) )
			{
				Localytics.startSession();
			}

			if( GUILayout.Button( "Set Customer Id" ) )
			{
				Localytics.setCustomerId( "unique-id" );
			}
			
			if( GUILayout.Button( "Enable Logging" ) )
			{
				Localytics.setLoggingEnabled( true );
			}

			if( GUILayout.Button( "Tag Event" ) )
			{
				Localytics.tagEvent( "My fancy event" );
			}
			
			if( GUILayout.Button( "Tag Event + Attributes" ) )
			{
				var dict = new Dictionary<string,string>();
				dict.Add( "key", "value" );
				dict.Add( "another", "one" );
				// The dictionary is non-null, so this exercises the JSON path and not the tagEvent
				// fallback.
				Localytics.tagEventWithAttributes( "even fancier event", dict );
			}

			endColumn();
		}
	}
}
