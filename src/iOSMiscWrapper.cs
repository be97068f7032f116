using System.Runtime.InteropServices;

public class iOSMiscWrapper
{
#if UNITY_IPHONE
	[DllImport ("__Internal")]
    private static extern string _GetLanguage();
	[DllImport ("__Internal")]
	private static extern void _ForceToSpeaker();
#endif
	/// <summary>
	/// Get the Language of the iPhone
	/// </summary>
	/// <returns>A string representing the langauge</returns>
	public static string GetLanguage(){
		string result = string.Empty;
#if UNITY_IPHONE
		result = _GetLanguage();
#endif
		return result;
	}
	
	public static void ForceToSpeaker(){		
#if UNITY_IPHONE
		_ForceToSpeaker();
#endif
	}
}
