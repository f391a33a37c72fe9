/*
 * Wraps Unity IAP in one persistent object. It maps character models to non-consumable product
 * ids, initializes the store with a product for every model enum value, and runs one purchase at a
 * time for an IPurchaseListener. The single result is reported through Report, which clears the
 * pending slot. Purchases that arrive with no pending listener are treated as restored and handed
 * to the character selection UI. Duplicate copies created by reloading a scene destroy themselves
 * in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener, IAlertYesNo
{
	/// <summary>
	/// myTime and the static time start equal at -1, so only the first Awake passes the check. It
	/// stamps both with the system time, and every later copy, whose myTime is still -1, destroys
	/// itself.
	/// </summary>
	private long myTime = -1;
	private const string package = "com.beltavik.kidutrials";

	/// <summary>
	/// The store references are static and set together in OnInitialized; IsInitialized needs both
	/// to be non-null.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	private static IAPManager instance;

	/// <summary>
	/// A non-null value means a purchase is in flight, and it names the one listener that will
	/// receive the result.
	/// </summary>
	private IPurchaseListener waitingForPurchase;

	/// <summary>
	/// This prevents a second initialization request while one is pending; either initialization
	/// callback clears it.
	/// </summary>
	private bool waitingInit = false;

	/// <summary>
	/// Ids are the package prefix plus a per-model suffix. A model that is not listed, such as
	/// Null, falls through to the shared error id.
	/// </summary>
	public static string GetNonConsumible(ModelSelectorSystem.CharacterModel model)
	{
		switch(model)
		{
		case ModelSelectorSystem.CharacterModel.Mayan1:
			return package+".mayannative";
		case ModelSelectorSystem.CharacterModel.Mayan2:
			return package+".eaglewarrior";
		case ModelSelectorSystem.CharacterModel.Mayan3:
			return package+".spaniardconqueror";
		case ModelSelectorSystem.CharacterModel.Mayan4:
			return package+".mayan4";
		case ModelSelectorSystem.CharacterModel.Mayan5:
			return package+".mayan5";

		case ModelSelectorSystem.CharacterModel.Celtic1:
			return package+".elvenscout";
		case ModelSelectorSystem.CharacterModel.Celtic2:
			return package+".celticdruid";
		case ModelSelectorSystem.CharacterModel.Celtic3:
			return package+".williamwallace";
		case ModelSelectorSystem.CharacterModel.Celtic4:
			return package+".celtic4";
		case ModelSelectorSystem.CharacterModel.Celtic5:
			return package+".celtic5";

		case ModelSelectorSystem.CharacterModel.China1:
			return package+".chinesepeasant";
		case ModelSelectorSystem.CharacterModel.China2:
			return package+".chinesesamurai";
		case ModelSelectorSystem.CharacterModel.China3:
			return package+".shaolinwarrior";
		case ModelSelectorSystem.CharacterModel.China4:
			return package+".china4";
		case ModelSelectorSystem.CharacterModel.China5:
			return package+".china5";
		}
		return error;
	}
	/// <summary>
	/// The full id is compared. Null and any id not listed give CharacterModel.Null, which
	/// ProcessPurchase logs as a failure.
	/// </summary>
	public static ModelSelectorSystem.CharacterModel GetModel(string nonConsumible)
	{
		if(nonConsumible != null)
		{
			if(nonConsumible.Equals(package+".mayannative"))
				return ModelSelectorSystem.CharacterModel.Mayan1;
			else if(nonConsumible.Equals(package+".eaglewarrior"))
				return ModelSelectorSystem.CharacterModel.Mayan2;
			else if(nonConsumible.Equals(package+".spaniardconqueror"))
				return ModelSelectorSystem.CharacterModel.Mayan3;

			else if(nonConsumible.Equals(package+".elvenscout"))
				return ModelSelectorSystem.CharacterModel.Celtic1;
			else if(nonConsumible.Equals(package+".celticdruid"))
				return ModelSelectorSystem.CharacterModel.Celtic2;
			else if(nonConsumible.Equals(package+".williamwallace"))
				return ModelSelectorSystem.CharacterModel.Celtic3;

			else if(nonConsumible.Equals(package+".chinesepeasant"))
				return ModelSelectorSystem.CharacterModel.China1;
			else if(nonConsumible.Equals(package+".chinesesamurai"))
				return ModelSelectorSystem.CharacterModel.China2;
			else if(nonConsumible.Equals(package+".shaolinwarrior"))
				return ModelSelectorSystem.CharacterModel.China3;
		}
		return ModelSelectorSystem.CharacterModel.Null;
	}

	/// <summary>
	/// Returned for unmapped models and for product types other than consumable and non-consumable.
	/// </summary>
	public static string error = package+".error";
	private static long time = -1;

	void Awake()
	{
		if(time != myTime)
		{
			enabled = false;
			Destroy (gameObject);
			return;
		}
		// Only the surviving instance becomes the static target of PurchaseProduct and persists
		// across scene loads.
		instance = this;
		DontDestroyOnLoad (gameObject);
		gameObject.name = gameObject.name + " " + Utiles.GetSystemTime();

		time = myTime = Utiles.GetSystemTime();
	}
	void OnLevelWasLoaded(int index)
	{
		// After a scene load, only the survivor re-registers itself.
		if(time == myTime)
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	void Start()
	{
		// If a previous initialization already filled the static store references, this copy just
		// disables itself.
		if (!IsInitialized()) 
		{
			if (!waitingInit)
			{
				waitingInit = true;
				ConfigurationBuilder config = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());
				List<ProductDefinition> pDef = new List<ProductDefinition>();
				// Every enum value, Null included, becomes a NonConsumable definition; values
				// without a mapped suffix all get the error id.
				IEnumerable<ModelSelectorSystem.CharacterModel> models = Enum.GetValues(typeof(ModelSelectorSystem.CharacterModel)) as IEnumerable<ModelSelectorSystem.CharacterModel>;
				foreach(ModelSelectorSystem.CharacterModel model in models)
				{
					pDef.Add(new ProductDefinition(GetNonConsumible(model), ProductType.NonConsumable));
				}
				config.AddProducts(pDef);
				// Initialization is asynchronous and answers through OnInitialized or
				// OnInitializeFailed.
				UnityPurchasing.Initialize (this, config);
			}
		} else
			enabled = false;
	}
	public static void PurchaseProduct(IPurchaseListener l)
	{
		// This calls the instance registered in Awake, so a surviving IAPManager must already
		// exist.
		instance.BuyProduct (l);
	}
	private void BuyProduct(IPurchaseListener l)
	{
		if (waitingForPurchase == null) {
			// The slot is claimed before the store checks, so each failing branch below frees it
			// again through Report(false).
			waitingForPurchase = l;
			if (IsInitialized ()) {
				Product product = m_StoreController.products.WithID (l.GetID ());

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					// ... buy the product. Expect a response either through ProcessPurchase() or OnPurchaseFailed() 
					// asynchronously.
					m_StoreController.InitiatePurchase (product);
				}
				// Otherwise ...
				else {
					// ... report the product look-up failure situation
					Report (false);
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else {
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Report (false);
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		} else {
			Report (false);
			Debug.Log ("BuyProductID FAIL. Already purchasing.");
		}
	}
	// --- IStoreListener

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		// With a listener waiting, success depends on an ordinal match of the product id. With
		// none waiting, the purchase is treated as restored and mapped back to a model. Complete
		// is returned in every case, so the store treats the transaction as finished.
		if(waitingForPurchase != null)
		{

		if (String.Equals(args.purchasedProduct.definition.id, waitingForPurchase.GetID(), StringComparison.Ordinal)) 
			{
				Report(true);
				Debug.Log (string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}
			else 
			{
				Report(false);
				Debug.Log (string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}
		}else
		{
			ModelSelectorSystem.CharacterModel model = IAPManager.GetModel (args.purchasedProduct.definition.id);
			if(model != ModelSelectorSystem.CharacterModel.Null)
			{
				RunnerModelSelectionUIController.OnRestored (model);
			}else
			{
				Debug.Log (string.Format("ProcessPurchase: FAIL. Model: Null"));
			}
		}
		return PurchaseProcessingResult.Complete;
	}
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) 
	{
		
		// A failure on a product that already has a receipt is reported to the listener as
		// success.
		if (product.hasReceipt) 
		{
			Report (true);
		} else {
			Report (false);
			Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, reason));
		}
	}
	private void Report(bool success)
	{
		// Each purchase reports at most once, and clearing the slot lets the next BuyProduct
		// start.
		if (waitingForPurchase != null) {
			waitingForPurchase.OnPurchased (success);
			waitingForPurchase = null;
		}
	}

	public void RestorePurchases()
	{
		// The yes/no alert calls back into OnClickYes or OnClickNo on this object.
		AlertYesNo.ShowAlert (AlertYesNo.Alert.RestorePurchase, this, true);
	}

	// Only say we are initialized if both the Purchasing references are set.
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		// Clearing the flag lets a later Start request initialization again.
		waitingInit = false;
	}
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
		waitingInit = false;
	}
	public void OnClickYes()
	{
		// Restore needs a finished initialization and runs only on iPhone and macOS players.
		// Restored products then come back through ProcessPurchase with no pending listener.
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnClickNo ()
	{
		
	}
}
