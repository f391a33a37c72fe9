/*
 * Handles a notification being dismissed or left without action, given its message and action.
 */
using UnityEngine;

public interface IMultiplayerNotification
{
	void OnDismiss(NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action);

	void OnNoAction(NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action);
}
