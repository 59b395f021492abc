/*
 * Runs jade purchases through OpenIAB, where a purchase success credits nothing: it starts an
 * inventory query, the query consumes each owned SKU, and only the consume callback restores the
 * button and adds jade. Billing support starts the same query, so the same consume path handles
 * owned SKUs that are found then. Handlers are attached only while the component is enabled.
 * PurchaseProduct leaves lastPurchase untouched, so the failure path restores the button of
 * whatever SKU a caller stored there.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

/// <summary>
/// Jade store for the main menu, the twin of GameGUI's IN APP region: a bought SKU is queried,
/// consumed, and the consume callback credits its jade through MainMenu.AddJade. The jade button
/// greyed by MainMenu on the tap gets its colour and collider back on success or failure.
/// </summary>
public class InAppPurchases : MonoBehaviour {

	public MainMenu m_MainMenu;
	public TextMesh socialStatus;
	public string lastPurchase;

	/// <summary>
	/// These strings must match the case labels in consumePurchaseSucceededEvent and RestoreButton;
	/// renaming one SKU means changing all three places.
	/// </summary>
	private string SKU_Jade5 = "jade5";
	private string SKU_Jade15 = "jade15";
	private string SKU_Jade50 = "jade50";

	void Start () {
		OpenIAB.mapSku(SKU_Jade5, OpenIAB_Android.STORE_GOOGLE, SKU_Jade5);
		OpenIAB.mapSku(SKU_Jade15, OpenIAB_Android.STORE_GOOGLE, SKU_Jade15);
		OpenIAB.mapSku(SKU_Jade50, OpenIAB_Android.STORE_GOOGLE, SKU_Jade50);
	}

	private void OnEnable() {
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	}

	private void OnDisable() {
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	}

	public void InitializeOpenIAB () {
		Options options = new Options();
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		OpenIAB.init(options);
	}

	public void PurchaseProduct (string product) {
		OpenIAB.purchaseProduct(product, string.Empty);
	}

	private void billingSupportedEvent() {
		// Purchases left unconsumed from an earlier session are credited now.
		OpenIAB.queryInventory(new [] {SKU_Jade5, SKU_Jade15, SKU_Jade50});
	}

	private void queryInventorySucceededEvent(Inventory inventory) {
		if(inventory != null)
		{
			foreach(string sku in inventory.GetAllOwnedSkus())
			{
				// Consumes every owned SKU found, not just the one just bought, and each consume
				// brings its own credit callback.
				OpenIAB.consumeProduct(inventory.GetPurchase(sku));
			}
		}
	}

	private void purchaseSucceededEvent(Purchase purchase) {
		// No jade here: querying the inventory for this SKU leads to its consume, and the consume
		// callback does the crediting.
		OpenIAB.queryInventory(new [] {purchase.Sku});
	}

	private void purchaseFailedEvent(int errorCode, string errorMessage) {
		Debug.Log("Purchase Failed: " + errorMessage);
		RestoreButton(lastPurchase);
		// Cleared, so a later failure with nothing stored matches no case and leaves every button
		// as it is.
		lastPurchase = string.Empty;
	}

	private void consumePurchaseSucceededEvent(Purchase purchase) {
		RestoreButton(purchase.Sku);
		// An SKU other than the three restores no button and credits no jade.
		switch(purchase.Sku)
		{
		case "jade5":
			m_MainMenu.AddJade(5);
			break;
		case "jade15":
			m_MainMenu.AddJade(15);
			break;
		case "jade50":
			m_MainMenu.AddJade(50);
			break;
		}
	}

	private void RestoreButton(string sku) {
		SpriteRenderer button = null;
		switch(sku)
		{
		case "jade5":
			button = m_MainMenu.jade5Sprite;
			break;
		case "jade15":
			button = m_MainMenu.jade15Sprite;
			break;
		case "jade50":
			button = m_MainMenu.jade50Sprite;
			break;
		}
		if(button)
		{
			button.color = new Color (1,1,1,1);
			button.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
