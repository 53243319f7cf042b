/*
 * Runs Google Play coin purchases through the OpenIAB plugin from one persistent object. Start
 * keeps the first instance, subscribes to the billing events, maps the eight product SKUs, starts
 * billing and keeps the object across scene loads. Purchase turns a shop index into a SKU and
 * stores a callback. When the store reports success, the handler consumes the item, and
 * successpurchase either runs that callback or adds the SKU's coins to a ShopCoinController in the
 * scene. The other handlers only log.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using UnityEngine.Events;

public class PurchaseInappHandler : MonoBehaviour {

	/// <summary>
	/// Set by the first instance's Start, so later copies can detect it and remove themselves.
	/// </summary>
	public static PurchaseInappHandler mInstance = null;

	/// <summary>
	/// Coins per product, in the same order as the SKUs: entry i belongs to Purchase index i, so
	/// jdi_999 at index 4 gives 40000.
	/// </summary>
	static int[] m_ListCoin = new int[]{3500, 11000, 19000, 28000, 40000, 90000, 150000, 210000};
	/// <summary>
	/// Stored by each Purchase call and read when a purchase succeeds. A non-null event replaces
	/// the coin grant.
	/// </summary>
	UnityEvent m_Event;

	void Start()
	{
		// A second copy destroys its own object and returns before subscribing, so the billing
		// events reach only one handler.
		if (mInstance)
		{
			Destroy (this.gameObject);
			return;
		}
		else
		{
			mInstance = this;
		}

		#region Subscribe for billing events

		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		#endregion

		#region Map SKUs for stores

		// Each SKU maps to the same name on the Google store, and these names must match the
		// strings in Purchase and successpurchase.
		OpenIAB.mapSku("archerfight_product_jdi_099", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_099");
		OpenIAB.mapSku("archerfight_product_jdi_299", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_299");
		OpenIAB.mapSku("archerfight_product_jdi_499", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_499");
		OpenIAB.mapSku("archerfight_product_jdi_699", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_699");
		OpenIAB.mapSku("archerfight_product_jdi_999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_999");
		OpenIAB.mapSku("archerfight_product_jdi_1999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_1999");
		OpenIAB.mapSku("archerfight_product_jdi_2999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_2999");
		OpenIAB.mapSku("archerfight_product_jdi_3999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_jdi_3999");

		#endregion
		
		#region Init the billing
		
		InitBilling();
		#endregion

		// Keeps this object, and with it the event subscriptions, alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
	}

	/// <summary>
	/// Removes the handlers added in Start, so the event manager keeps no delegates to a disabled
	/// or destroyed object.
	/// </summary>
	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	public void InitBilling()
	{
		var key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		var options = new Options();
		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		// No inventory check is run during init, so earlier purchases are not queried here.
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE};
		options.availableStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE};
		options.storeKeys = new Dictionary<string, string>{{OpenIAB_Android.STORE_GOOGLE, key}};
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		OpenIAB.init(options);
	}
	/// <summary>
	/// Starts a purchase and returns at once; the result comes later through purchaseSucceededEvent
	/// or purchaseFailedEvent.
	/// </summary>
	public void Purchase(UnityEvent eventFinish, int index)
	{
		Debug.Log ("call purchase");
		// Overwritten on every call, so passing null here makes a success grant coins instead of
		// raising an event.
		m_Event = eventFinish;
		string iapIndex = null;

		if (index == 0)
		{
			iapIndex = "archerfight_product_jdi_099";
		}
		else if (index == 1)
		{
			iapIndex = "archerfight_product_jdi_299";
		}
		else if (index == 2)
		{
			iapIndex = "archerfight_product_jdi_499";
		}
		else if (index == 3)
		{
			iapIndex = "archerfight_product_jdi_699";
		}
		else if (index == 4)
		{
			iapIndex = "archerfight_product_jdi_999";
		}
		else if (index == 5)
		{
			iapIndex = "archerfight_product_jdi_1999";
		}
		else if (index == 6)
		{
			iapIndex = "archerfight_product_jdi_2999";
		}
		else
		{
			iapIndex = "archerfight_product_jdi_3999";
		}

		OpenIAB.purchaseProduct(iapIndex, string.Empty);
	}

	/// <summary>
	/// Rewards a successful purchase of the given SKU, either through the stored event or by adding
	/// its coin amount.
	/// </summary>
	private void successpurchase(string type)
	{
		// Starts at the first amount, so a null or unknown SKU still counts as 3500 coins.
		int coin = m_ListCoin[0];
		if (type != null)
		{
			switch (type) {
			case "archerfight_product_jdi_099":
				coin = m_ListCoin[0];
				break;
			case "archerfight_product_jdi_299":
				coin = m_ListCoin[1];
				break;
			case "archerfight_product_jdi_499":
				coin = m_ListCoin[2];
				break;
			case "archerfight_product_jdi_699":
				coin = m_ListCoin[3];
				break;
			case "archerfight_product_jdi_999":
				coin = m_ListCoin[4];
				break;
			case "archerfight_product_jdi_1999":
				coin = m_ListCoin[5];
				break;
			case "archerfight_product_jdi_2999":
				coin = m_ListCoin[6];
				break;
			case "archerfight_product_jdi_3999":
				coin = m_ListCoin[7];
				break;
			default:
				break;
			}
		}

		// Coins are added only when no event was stored. Otherwise the event's listeners receive
		// no amount and must grant any reward themselves.
		if (m_Event == null) 
		{
			// Searches the loaded scene. When no ShopCoinController is active, nothing is granted.
			ShopCoinController controller = FindObjectOfType(typeof(ShopCoinController)) as ShopCoinController;
			if(controller != null)
			{
				controller.addCoin(coin);
			}
		}
		else
		{
			m_Event.Invoke();
		}
	}
	
	#region Billing event handlers

	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: "+error);
	}

	void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: "+inventory);
	}

	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: "+error);
	}

	private readonly object balanceLock = new object();

	void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: "+purchase);

		// The lock pairs each consume call with its reward, so two success events run these steps
		// one after the other.
		lock(balanceLock)
		{
			#region Consume item

			// Consumes the item so the same SKU can be bought again. The reward below runs without
			// waiting for consumePurchaseSucceededEvent.
			OpenIAB.consumeProduct(purchase);
			successpurchase (purchase.Sku);
			#endregion
		}
	}

	void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: "+errorMessage);
	}

	void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: "+purchase);
	}

	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: "+error);

	}
	#endregion
}
