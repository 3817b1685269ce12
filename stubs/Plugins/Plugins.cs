// Stand-in for the Plugin.CurrentActivity, Plugin.InAppBilling, Plugin.StoreReview and Plugin.Share packages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Plugin.Share.Abstractions;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { void Init(Application application); Activity Activity { get; } Context AppContext { get; } }

    public class CrossCurrentActivity : ICurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CrossCurrentActivity();
        Application app;
        public void Init(Application application) { app = application; }
        public Activity Activity => Device.TopActivity;
        public Context AppContext => app ?? Application.Context;
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }
    public enum PurchaseState { Purchased, Canceled, Failed, PaymentPending, Unknown }
    public enum PurchaseError { UserCancelled, ItemUnavailable, AlreadyOwned, BillingUnavailable, GeneralError }
    public class InAppBillingProduct { public string ProductId { get; set; } public string Name { get; set; } public string LocalizedPrice { get; set; } }
    public class InAppBillingPurchase { public string ProductId { get; set; } public PurchaseState State { get; set; } }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString()) { PurchaseError = error; }
        public PurchaseError PurchaseError { get; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = true);
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null);
    }

    public class CrossInAppBilling : IInAppBilling
    {
        public static IInAppBilling Current { get; } = new CrossInAppBilling();
        static bool paid; // only a test's own call makes purchases pay
        public static void SetPaidForTest(bool value) { paid = value; }

        /// <summary>
        /// Connecting always succeeds here with no store to reach, unlike the real plugin, which
        /// connects to Google Play billing.
        /// </summary>
        public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);
        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var file = Path.Combine(Device.DataFolder, "billing", "catalogue.json");
            // Prices come from a local catalogue file, and ids missing from it are dropped, while
            // the real plugin asks the store.
            var prices = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(productIds.Where(prices.ContainsKey)
                .Select(id => new InAppBillingProduct { ProductId = id, Name = id, LocalizedPrice = prices[id] }).ToList());
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null)
        {
            Device.Report("purchase: " + productId + (paid ? " paid" : " unpaid"));
            // No store dialog opens and nothing is thrown: the state is Failed unless a test has
            // set paid, while the real plugin runs Google Play's purchase flow.
            return Task.FromResult(new InAppBillingPurchase { ProductId = productId, State = paid ? PurchaseState.Purchased : PurchaseState.Failed });
        }
    }
}

namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();
        public Task RequestReview(bool testMode) { Device.Report("review requested"); return Task.CompletedTask; }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage { public string Title { get; set; } public string Text { get; set; } public string Url { get; set; } }
    public class ShareOptions { }
}

namespace Plugin.Share
{
    public class CrossShare
    {
        public static CrossShare Current { get; } = new CrossShare();
        public Task<bool> Share(ShareMessage m, ShareOptions options = null) { Device.Report("share: " + m.Title + " | " + m.Text + " | " + m.Url); return Task.FromResult(true); }
    }
}
