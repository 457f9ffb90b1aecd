/*
 * Exercises IapManager's purchase flow, its mapping of receipt-validation results and its
 * reloading of product info, each test on a freshly started level. Buy and Receipt each install
 * purchaseFinishDelegate to collect results into a list, then require exactly one entry, so every
 * call must report once and before it returns. The tests lean on static state: curSkuId decides
 * which SKU a receipt result applies to, and purchased flags hold between calls. The sync test
 * writes a plist into the caches folder, and its finally block deletes that file and syncs again
 * whether or not the asserts pass.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests
{
    const string All = "lb20160302ppprpgetall", Costumes = "lb20160302ppprpgetcostumes", Games = "lb20160302ppprpgetgames";

    static IapManager.IapResult Buy(string sku)
    {
        var got = new List<IapManager.IapResult>();
        // The delegate also checks that the result is reported for the SKU that was bought.
        IapManager.purchaseFinishDelegate = (s, r) => { Assert.Equal(sku, s); got.Add(r); };
        IapManager.InAppPurchase(sku);
        return Assert.Single(got);
    }

    static IapManager.IapResult Receipt(bool ok, string msg)
    {
        var got = new List<IapManager.IapResult>();
        IapManager.purchaseFinishDelegate = (s, r) => got.Add(r);
        IapManager.OnReceiptValidataionResult(ok, msg);
        return Assert.Single(got);
    }

    [Fact]
    public void ShippedProductsAreReadAndPurchasesReachTheStore()
    {
        Play.Level(1);
        var all = IapManager.GetSkuInfo(All);
        // Six shipped products are loaded at start, each with its own currency and prices.
        Assert.Equal(6, IapManager.skuInfoDict.Count);
        Assert.Equal(("USD", "9.99", "$9.99"), (all.currency, all.numericPrice, all.fullPrice));
        Assert.Equal(("CNY", "18"), (IapManager.GetSkuInfo(Costumes).currency, IapManager.GetSkuInfo(Costumes).numericPrice));

        // A purchase is cancelled unless AnswerNextPurchase(0) is called first, and that answer
        // covers only the next purchase, so Games is cancelled again.
        Assert.Equal(IapManager.IapResult.UserCancelled, Buy(All));
        Assert.False(IapManager.IsSkuPuchased(All));
        WJUtils.AnswerNextPurchase(0);
        Assert.Equal(IapManager.IapResult.Success, Buy(All));
        Assert.True(IapManager.IsSkuPuchased(All));
        Assert.Equal(IapManager.IapResult.UserCancelled, Buy(Games));
    }

    [Fact]
    public void ReceiptResultsMapToPurchaseResults()
    {
        Play.Level(1);
        IapManager.curSkuId = Games;
        // A false receipt with code 1 maps to InvalidReceipt; code 21007 maps to sandbox success
        // without marking the SKU purchased.
        Assert.Equal(IapManager.IapResult.InvalidReceipt, Receipt(false, "Error code = 1"));
        Assert.Equal(IapManager.IapResult.IOSSandboxSuccess, Receipt(false, "Error code = 21007"));
        Assert.False(IapManager.IsSkuPuchased(Games));
        // The in_app_arr_empty code maps to RepeatedPurchase and does mark curSkuId purchased; a
        // true receipt marks it as a success.
        Assert.Equal(IapManager.IapResult.RepeatedPurchase, Receipt(false, "Error code = in_app_arr_empty"));
        Assert.True(IapManager.IsSkuPuchased(Games));
        IapManager.curSkuId = All;
        Assert.Equal(IapManager.IapResult.Success, Receipt(true, "ok"));
        Assert.True(IapManager.IsSkuPuchased(All));
    }

    [Fact]
    public void RemoteSyncRereadsTheCachesPlist()
    {
        Play.Level(1);
        string file = WJUtils.GetCachesFolderPath("") + "store/productInfo.plist";
        if (File.Exists(file)) File.Delete(file);
        try
        {
            // With no plist, the sync callback logs the native sync error.
            IapManager.instance.Iap_Native_Callback("12100##@##0");
            Assert.True(Play.Logged("Error: Native Side Failed to Sync Iap Info from Server."));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string Item(string id, int price) => "<dict><key>productID</key><string>" + id + "</string><key>productPriceNumber</key><integer>" + price +
                "</integer><key>productCurrencyCode</key><string>EUR</string><key>productPrice</key><string>€" + price + "</string><key>productName</key><string>N" + price + "</string></dict>";
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><array>" + Item(Games, 3) + Item("new.sku", 7) + "</array></plist>");
            // With the plist, listed SKUs take its values, unknown SKUs are added, and shipped
            // SKUs missing from it become invalid.
            IapManager.instance.Iap_Native_Callback("12100##@##0");
            var games = IapManager.GetSkuInfo(Games);
            Assert.Equal((true, "3", "EUR", "€3", "N3"), (games.valid, games.numericPrice, games.currency, games.fullPrice, games.name));
            var added = IapManager.GetSkuInfo("new.sku");
            Assert.Equal((true, "7", "EUR", "N7"), (added.valid, added.numericPrice, added.currency, added.name));
            Assert.False(IapManager.GetSkuInfo(All).valid);
        }
        finally
        {
            if (File.Exists(file)) File.Delete(file);
            // The file is deleted and products synced again, so later tests read product info
            // without this plist.
            IapManager.SyncIapInfo();
        }
    }
}
