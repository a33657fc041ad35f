using System;
using Store;

namespace Ixberex
{
    /// <summary>
    /// Buys a product from the store; onPaid runs only when the store answers paid.
    /// </summary>
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        public void DoPurchase(TDPurchase product, Action onPaid)
        {
            StoreStandIn.Purchase(product.productId, (productId, paid) =>
            {
                Log.i("Purchase " + productId + (paid ? " paid" : " not paid"));
                if (paid)
                {
                    onPaid();
                }
            });
        }
    }
}
