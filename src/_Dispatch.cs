/*
 * Draws a menu column whose buttons load the game scene or a test scene by name.
 */
using UnityEngine;

public class _Dispatch : Prime31.MonoBehaviourGUI
{
public string gameLevel = "00 - Loader";
public string androidIAPLevel = "IAPAndroidTestScene";
public string androidGameServicesLevel = "PlayGameServicesDemoScene";
public string iOSIAPLevel = "IAPiOSTestScene";
public string iOSGameServicesLevel = "GameCenterTestScene";
public string localyticsLevel = "LocalyticsTestScene";
public string bluetoothLevel = "ZenvivelBluetoothTestScene";
void OnGUI()
{
beginColumn();

if(GUILayout.Button("Play Game"))
{
// The object named BackButton is destroyed before the game scene loads, so it is not carried into
// the game.
Destroy(GameObject.Find("BackButton"));
Application.LoadLevel(gameLevel);
}
		GUILayout.Space(50);
// These buttons load the Android, Localytics and Bluetooth scene names set on the component.
if(GUILayout.Button("In-App Purchase"))
Application.LoadLevel(androidIAPLevel);
if(GUILayout.Button("Game Services"))
Application.LoadLevel(androidGameServicesLevel);
if(GUILayout.Button("Localytics"))
Application.LoadLevel(localyticsLevel);
		GUILayout.Space(50);
if(GUILayout.Button("Bluetooth"))
Application.LoadLevel(bluetoothLevel);
		GUILayout.Space(50);
endColumn();
}
}
