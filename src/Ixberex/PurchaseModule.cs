using System.Globalization;
using Store;

namespace Ixberex
{
    /// <summary>
    /// The in-app products of the Purchase table, registered with the store at start.
    /// </summary>
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        public void Init()
        {
            foreach (TDPurchase product in TDPurchaseTable.dataList)
            {
                StoreStandIn.Register(product.productId);
            }
            Log.i("PurchaseModule init: " + TDPurchaseTable.dataList.Count + " products");
        }

        /// <summary>The price is kept in cents: 499 shows as $4.99.</summary>
        public string GetPriceText(TDPurchase product)
        {
            return "$" + (product.price / 100f).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
