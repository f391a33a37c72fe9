/*
 * Posts local notifications on Android through a Java plugin class called by static methods: an
 * immediate gift notice with a fixed delay argument of 5, or a localized notice with a
 * caller-given delay in seconds.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {

	public void SendNotification()
	{
		AndroidJavaObject pluginClass = new AndroidJavaObject ("com.quadalor.notifications.Notifier");
		pluginClass.CallStatic ("sendNotification", "Kidu Trials", "Regalo", "Tienes un regalo disponible", 5);
	}

	public static void SetNotification(int seconds)
	{
		AndroidJavaObject pluginClass = new AndroidJavaObject ("com.quadalor.notifications.Notifier");
		pluginClass.CallStatic ("sendNotification", "Kidu Trials", "Kidu Trials", Localization.Get("Notification"), seconds);
	}
}
