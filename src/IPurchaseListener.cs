/*
 * Gives a purchase ID and hears whether that purchase succeeded.
 */
using UnityEngine;

public interface IPurchaseListener
{
	string GetID();

	void OnPurchased(bool success);
}
