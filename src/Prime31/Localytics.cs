/*
 * Static bridge to a Java Localytics plugin on Android. The static constructor fetches the plugin
 * instance once, and each public method forwards its arguments under a Java method name. On every
 * other platform each method returns at once, so calls do nothing there. The static constructor
 * runs before the first member is used, so _plugin is already set when an Android call reaches it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Prime31
{
	public class Localytics
	{
	    #region Android
	    /// <summary>
	    /// Stays null off Android; every method checks the platform first, so it is never
	    /// dereferenced there.
	    /// </summary>
	    private static AndroidJavaObject _plugin;

	    static Localytics()
	    {
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    // The using block disposes only the class handle, while the returned instance is kept
		    // in the static field.
		    using( var pluginClass = new AndroidJavaClass( "com.prime31.LocalyticsPlugin" ) )
				_plugin = pluginClass.CallStatic<AndroidJavaObject>( "instance" );
	    }
	    #endregion
	    

	    // The common init point. Android only; the parameter is ignored.
	    public static void init( string thisJustForApiCompatibility = null )
	    {
	        if( Application.platform != RuntimePlatform.Android )
	            return;
	    	
	    	_plugin.Call( "init" );
	    }
	    
	    
	    // Set a custom dimension using an integer index based on dashboards that you've set up.
	    // e.g. Localytics.setCustomDimension( 0, "the value" ); to set dimension 0 with the value "the value"
	    public static void setCustomDimension( int dimension, string value )
	    {
	        if( Application.platform != RuntimePlatform.Android )
	            return;
	            
	        // The array elements map in order onto the Java method's parameters.
	        _plugin.Call( "setCustomDimension", new object[] { dimension, value } );
	    }
	    
	    
	    
	    // Start a session explicitly.
	    public static void startSession()
	    {
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    _plugin.Call( "startSession" );
	    }
	    
	    
	    		
		// Debugging: Sets whether logging is enabled.
			public static void setLoggingEnabled( bool shouldEnable )
			{
		        if( Application.platform != RuntimePlatform.Android )
		            return;
		            
			    _plugin.Call( "setLoggingEnabled", shouldEnable );
			}
				
		
		
			// Set a custmer identifier that you use anywhere (e.g. CRM, Zendesk).
			public static void setCustomerId( string customerId )
			{
		        if( Application.platform != RuntimePlatform.Android )
		            return;
		            
			    _plugin.Call( "setCustomerId", customerId );
			}
		
		
		
			// Sets a custom value that will be associated with this users profile.
			public static void setValueForIdentifier( string identifier, string value )
			{
		        if( Application.platform != RuntimePlatform.Android )
		            return;
		            
			    _plugin.Call( "setValueForIdentifier", identifier, value );
			}
			
			
			
		
		// Mark an event that occurs in your app to keep track of how frequently it occurs.
		public static void tagEvent( string eventName )
		{
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    _plugin.Call( "tagEvent", eventName );
		}
		
		
		
		// Use attributes to gather additional dimensions on an event occurance.
		public static void tagEventWithAttributes( string eventName, Dictionary<string,string> attributes )
		{
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    // A null dictionary falls back to the plain tagEvent, so no null value is serialized.
		    if( attributes == null )
		    {
		        tagEvent( eventName );
		        return;
		    }
		    	
		    // The attributes reach Java as a single JSON string built by toJson.
		    _plugin.Call( "tagEventWithAttributes", eventName, attributes.toJson() );
		}
		
		
		
		// Use this method to increase the lifetime customer value
		public static void tagEventWithAttributesAndCustomerValue( string eventName, Dictionary<string,string> attributes, long customerValueIncrease )
		{
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    if( attributes == null )
		    {
		        // With null attributes the customer value increase is dropped, and only the event
		        // name is tagged.
		        tagEvent( eventName );
		        return;
		    }

		    // customerValueIncrease is passed as a long alongside the JSON attributes.
		    _plugin.Call( "tagEventWithAttributesAndCustomerValue", eventName, attributes.toJson(), customerValueIncrease );
		}

		
		
		// Mark which screens your users see and how frequently these screens are visited.
		public static void tagScreen( string screenName )
		{
	        if( Application.platform != RuntimePlatform.Android )
	            return;

		    _plugin.Call( "tagScreen", screenName );
		}
		
		
	}
}
