/*
 * A purchasable item that hands itself to IAPManager as the listener. It resolves its store id
 * from its product type, either a fixed consumable id or the id mapped from its character model,
 * and only prints the purchase result.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProduct : MonoBehaviour, IPurchaseListener 
{
	public ProductType product;

	public ModelSelectorSystem.CharacterModel model;
	public string consumibleID;

	public void Buy()
	{
		IAPManager.PurchaseProduct (this);
	}
	public string GetID()
	{
		if(product == ProductType.Consumable)
		{
			return consumibleID;
		}
		else if(product == ProductType.NonConsumable)
		{
			return IAPManager.GetNonConsumible(model);
		}
		// Product types other than these two give IAPManager's error id.
		return IAPManager.error;
	}

	public void OnPurchased(bool success)
	{
		print ("Purchase status: " + success);
	}
}
