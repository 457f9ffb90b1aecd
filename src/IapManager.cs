/*
 * Keeps a static catalogue of in-app products and relays purchase results between game code and
 * the native store layer. Init creates one persistent manager and fills skuInfoDict from a bundled
 * plist. When native code reports that sync has finished, a plist in the caches folder overrides
 * prices and validity. InAppPurchase and InAppRestore set curSkuId and restoreAction, then hand
 * off through WJUtils. Results come back through Iap_Native_Callback or
 * OnReceiptValidataionResult, and both lead into OnPurchaseResult. That method notifies the
 * registered delegate and records successful non-consumable purchases in PlayerPrefs, which
 * IsSkuPuchased reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

using PlistCS;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Purchase outcomes passed to the delegates. Iap_Native_Callback casts the raw result codes
    /// 100 and 400 straight to this type, and treats 0 as Success.
    /// </summary>
    public enum IapResult
    {
        Success = 0,
        RepeatedPurchase = 1,
        IOSSandboxSuccess = 2,
        UserCancelled = 100,
        InvalidReceipt = 200,
        InvalidSku = 300,
        Other = 400
    }

    /// <summary>
    /// ReadLocalIapInfo maps plist productType "1" to Consumable, "3" to Subscription and any other
    /// value to NonConsumable. Only NonConsumable purchases are remembered in PlayerPrefs.
    /// </summary>
    public enum SkuType
    {
        Consumable = 100,
        NonConsumable = 200,
        Subscription = 300
    }

    /// <summary>
    /// Iap_Native_Callback matches these numbers against the first field of incoming messages, and
    /// InAppPurchase and InAppRestore pass them to WJUtils.CallAction_Void.
    /// </summary>
    public enum IapCallbackAction
    {
        SyncFinished = 12100,
        PurchaseFinished = 12110,
        RestoreFinished = 12900,
    }

    /// <summary>
    /// Per-product entry in skuInfoDict. valid turns false when a remote sync runs and the product
    /// is absent from the remote list.
    /// </summary>
    public class SkuInfo
    {
        public string identifier;
        public bool valid;
        public SkuType skuType;
        public string numericPrice;
        public string currency;
        public string fullPrice;
        public string name;
        public string description;
    }

    public delegate void PurchaseFinishDelegate(string sku, IapResult result);
    /// <summary>
    /// OnPurchaseResult clears this after one call, so callers must register it again before each
    /// purchase.
    /// </summary>
    public static PurchaseFinishDelegate purchaseFinishDelegate = null;
    /// <summary>
    /// Unlike purchaseFinishDelegate, this is never cleared, so it receives every result reported
    /// while restoreAction is true.
    /// </summary>
    public static PurchaseFinishDelegate restoreFinishDelegate = null;

    public static IapManager instance = null;
    public static Dictionary<string, SkuInfo> skuInfoDict = new Dictionary<string, SkuInfo>();
    /// <summary>
    /// SKU of the transaction in progress. InAppPurchase sets it, and each purchase or restore
    /// callback overwrites it. OnPurchaseResult then uses it to pick the skuInfoDict entry and the
    /// PlayerPrefs key.
    /// </summary>
    public static string curSkuId = null;
    public static string curTransactionId = null;
    /// <summary>
    /// Chooses which delegate OnPurchaseResult calls: true after InAppRestore, false after
    /// InAppPurchase.
    /// </summary>
    public static bool restoreAction = false;

    private static readonly string localIapFile = "store/productInfo.plist";
    private static string remoteIapFile = String.Empty;
    /// <summary>
    /// PlayerPrefs key prefix for purchased non-consumables; for example, SKU abc is stored under
    /// iap_abc.
    /// </summary>
    private static readonly string iapKeyPrefix = "iap_";
    /// <summary>
    /// Receipt validation messages that OnReceiptValidataionResult compares by exact string
    /// equality.
    /// </summary>
    private static readonly string emptyReceiptErrorMsg = "Error code = in_app_arr_empty";
    private static readonly string iosSandboxReceiptErrorMsg = "Error code = 21007";

    /// <summary>
    /// Field separator of native callback messages; for example, 12110##@##0##@##abc splits into
    /// action, result and SKU.
    /// </summary>
    private static string[] IAP_ACTION_MESSAGE_SEPARATOR = new string[] { "##@##" };

    public void Awake()
    {
        // Init calls AddComponent on a new, active GameObject, which runs Awake immediately, so
        // this path is set before any sync callback can read it.
        remoteIapFile = WJUtils.GetCachesFolderPath(String.Empty) + "store/productInfo.plist";
    }

    /// <summary>
    /// Call this once at the very beginning of the app.
    /// </summary>
    public static void Init()
    {
		// Only the first Init creates the manager, and DontDestroyOnLoad keeps it and its callback
		// method alive across scene loads. Every call still reloads the local catalogue.
		if (!instance)
		{
			GameObject IAP_OBJECT = new GameObject("__IAP_MANAGER__");
			instance = IAP_OBJECT.AddComponent<IapManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		Debug.Log("IapManager Init - Instance Creation Finished.");

        Debug.Log("IapManager Init - AppsFlyerTracker Callbacsk Finished.");        
        SyncIapInfo();
        Debug.Log("IapManager Init - All Finished.");
    }

    public void Iap_Native_Callback(string param)
    {
		// Messages with fewer than two fields are ignored. The purchase and restore branches also
		// read a third field as the SKU.
		var items = param.Split(IAP_ACTION_MESSAGE_SEPARATOR, StringSplitOptions.None);
		if (items.Length < 2)
			return;

        Debug.Log("IAP_NATIVE_CALLBACK : PARAM : " + param);

        int actionType = int.Parse(items[0]);
        // A sync message only triggers merging the remote plist; its second field is not read.
        if (actionType == (int)IapCallbackAction.SyncFinished) // Product Info Request Finished.
        {
            ReadRemoteIapInfo();
        }
        else if (actionType == (int)IapCallbackAction.PurchaseFinished)
        {
            // For example, 12110##@##100##@##abc reports UserCancelled for abc. Codes 0, 100 and
            // 400 are reported; any other code, such as 200, passes without notifying a delegate.
            int result = int.Parse(items[1]);
            curSkuId = items[2];
            if (result == (int)IapResult.Success)
            {
                OnPurchaseResult(IapResult.Success);
            }
            else if (result == (int)IapResult.UserCancelled ||
                     result == (int)IapResult.Other)
            {
                OnPurchaseResult((IapResult)result);
            }
        }
        else if (actionType == (int)IapCallbackAction.RestoreFinished)
        {
            int result = int.Parse(items[1]);
            curSkuId = items[2];
        }
    }

    /// <summary>
    /// Loads only the bundled catalogue; remote prices are merged when the SyncFinished callback
    /// arrives.
    /// </summary>
    public static void SyncIapInfo()
    {
        ReadLocalIapInfo();
    }

    private static void ReadLocalIapInfo()
    {
        // Clearing first lets repeated Init calls rebuild the dictionary without failing on a
        // duplicate Add. productIDs within the file must still be unique, or Add throws.
        skuInfoDict.Clear();

        string localIapInfoString = WJUtils.ReadStreamingAssetsFileAllText(localIapFile);
        // The plist root must be an array of dictionaries holding productID, productType and
        // productPrice as strings.
        var root = Plist.readPlist(Encoding.UTF8.GetBytes(localIapInfoString)) as List<object>;
        foreach (object product in root)
        {
            Dictionary<string, object> pInfo = product as Dictionary<string, object>;
            SkuInfo sku = new SkuInfo();
            sku.identifier = (string)(pInfo["productID"]);
            // Local entries start valid, with an empty name and description until a remote sync
            // supplies them.
            sku.valid = true;
            sku.name = String.Empty;
            sku.description = String.Empty;
            string productType = (string)pInfo["productType"];
            if (productType == "1")
            {
                sku.skuType = SkuType.Consumable;
            }
            else if (productType == "3")
            {
                sku.skuType = SkuType.Subscription;
            }
            else
            {
                sku.skuType = SkuType.NonConsumable;
            }

			sku.fullPrice = (string)pInfo["productPrice"];
			// Currency is decided only by the first character: a leading ￥ gives CNY, and anything
			// else gives USD.
			if (sku.fullPrice.StartsWith("￥"))
			{
				sku.currency = "CNY";
			}
			else
			{
				sku.currency = "USD";
			}

			// Strips the leading non-digit prefix. For example, ￥6 gives index 1 and numericPrice
			// 6, and $0.99 gives 0.99. A string with no digits gives an index equal to its length
			// and an empty numericPrice.
			int index = 0;
			foreach (var c in sku.fullPrice)
			{
				if ((c >= '0') && (c <= '9'))
					break;
				index++;
			}
			sku.numericPrice = sku.fullPrice.Substring(index);

            skuInfoDict.Add(sku.identifier, sku);
        }
    }

    private static void ReadRemoteIapInfo()
    {
        // Without the caches-folder file nothing changes, so local entries keep their valid flag
        // and bundled prices.
        if (!File.Exists(remoteIapFile))
        {
            Debug.LogError("Native Side Failed to Sync Iap Info from Server.");
            return;
        }

        // Invalidating everything first means only products in the remote list end up valid. Local
        // products absent remotely keep their bundled prices but have valid set to false.
        foreach (KeyValuePair<string, SkuInfo> kvp in skuInfoDict)
        {
            kvp.Value.valid = false;
        }

        var root = Plist.readPlist(remoteIapFile) as List<object>;
        foreach (object product in root)
        {
            Dictionary<string, object> pInfo = product as Dictionary<string, object>;
            string skuIdentifier = (string)(pInfo["productID"]);
            if (skuInfoDict.ContainsKey(skuIdentifier))
            {
                skuInfoDict[skuIdentifier].valid = true;
                // ToString accepts whatever number type the plist parser returns for
                // productPriceNumber.
                skuInfoDict[skuIdentifier].numericPrice = pInfo["productPriceNumber"].ToString();
                skuInfoDict[skuIdentifier].currency = (string)(pInfo["productCurrencyCode"]);
                skuInfoDict[skuIdentifier].fullPrice = (string)(pInfo["productPrice"]);
                // Name and description are optional; when they are absent, the previous values
                // remain.
                if (pInfo.ContainsKey("productName"))
                {
                    skuInfoDict[skuIdentifier].name = (string)(pInfo["productName"]);
                }
                if (pInfo.ContainsKey("productDescription"))
                {
                    skuInfoDict[skuIdentifier].description = (string)(pInfo["productDescription"]);
                }
            }
            else
            {
                // Remote-only products are still added, but skuType is not set. It keeps the
                // default 0, which matches no named SkuType, so OnPurchaseResult never records
                // these products.
                Debug.LogError("SKU Found in Server but not in Local productInfo.plist");
                SkuInfo sku = new SkuInfo();
                sku.identifier = (string)(pInfo["productID"]);
                sku.valid = true;
                sku.numericPrice = pInfo["productPriceNumber"].ToString();
                sku.currency = (string)(pInfo["productCurrencyCode"]);
                sku.fullPrice = (string)(pInfo["productPrice"]);
                if (pInfo.ContainsKey("productName"))
                {
                    sku.name = (string)(pInfo["productName"]);
                }
                if (pInfo.ContainsKey("productDescription"))
                {
                    sku.description = (string)(pInfo["productDescription"]);
                }
                skuInfoDict.Add(skuIdentifier, sku);
            }
        }
    }

    /// <summary>
    /// Logs and returns null for an unknown SKU, so callers must check the result before reading
    /// its fields.
    /// </summary>
    public static SkuInfo GetSkuInfo(string sku)
    {
        if (skuInfoDict.ContainsKey(sku))
        {
            return skuInfoDict[sku];
        }

        Debug.LogError("Sku " + sku + "is Not Found! Please Check Your productInfo.plist file!");
        return null;
    }

    public static void InAppPurchase(string sku)
    {
        // Resets restoreAction so the result goes to purchaseFinishDelegate. The action code is
        // the same one Iap_Native_Callback matches for purchase results.
        restoreAction = false;
        curSkuId = sku;
        WJUtils.CallAction_Void((int)IapCallbackAction.PurchaseFinished, sku);
    }

    public static void InAppRestore()
    {
        // Restore passes no SKU; each reported result sets curSkuId from the native message.
        restoreAction = true;
        WJUtils.CallAction_Void((int)IapCallbackAction.RestoreFinished, string.Empty);
    }

    public static void OnReceiptValidataionResult(bool result, string param)
    {
        Debug.Log("Receipt Validation Callback. Current SKU : " + curSkuId + ", Result : " + result + ", Msg : " + param);

        if (result)
        {
            OnPurchaseResult(IapResult.Success);
            Debug.Log("Receipt Validation Success : " + param);
        }
        else
        {
            // On failure, the message text decides the outcome. The empty-receipt message counts
            // as RepeatedPurchase, the sandbox message as IOSSandboxSuccess, and anything else as
            // InvalidReceipt. OnPurchaseResult does not record IOSSandboxSuccess.
            if (param.Equals(emptyReceiptErrorMsg))
            {
                Debug.Log("Receipt Validation Failed : Empty Receipt - RepeatedPurchase.");
                OnPurchaseResult(IapResult.RepeatedPurchase);
            }
            else if (param.Equals(iosSandboxReceiptErrorMsg))
            {
                Debug.Log("Receipt Validation Faile : iOS Sandbox Purchase.");
                OnPurchaseResult(IapResult.IOSSandboxSuccess);
            }
            else
            {
                Debug.Log("Receipt Validation Failed. Invalid Receipt.");
                OnPurchaseResult(IapResult.InvalidReceipt);
            }
        }

        FinishTransaction();
    }

    private static void OnPurchaseResult(IapResult result)
    {
        if (!restoreAction && purchaseFinishDelegate != null)
        {
            purchaseFinishDelegate(curSkuId, result);
            purchaseFinishDelegate = null;
        }
        else if (restoreAction && restoreFinishDelegate != null)
        {
            restoreFinishDelegate(curSkuId, result);
        }

        // Remember purchase record for non-consumable product.
        if (result == IapResult.Success || result == IapResult.RepeatedPurchase)
        {
            // curSkuId must be a key in skuInfoDict at this point, or the indexer throws
            // KeyNotFoundException. RepeatedPurchase is recorded too, so an already-owned product
            // is still marked as owned.
            if (skuInfoDict[curSkuId].skuType == SkuType.NonConsumable)
            {
                Debug.Log("Record Non-Consumable Purchase Status.");
                string key = iapKeyPrefix + curSkuId;
                PlayerPrefs.SetInt(key, 1);
            }
        }
    }

    public static void FinishTransaction()
    {
    }

    /// <summary>
    /// True only after OnPurchaseResult has stored 1 for this SKU; a key that was never written
    /// reads as 0.
    /// </summary>
    public static bool IsSkuPuchased(string sku)
    {
        string key = iapKeyPrefix + sku;
        return PlayerPrefs.GetInt(key, 0) == 1;
    }
}
