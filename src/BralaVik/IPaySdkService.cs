/*
 * Payment contract; the same bool subs flag appears on PayForProduct and ConsumePurchase, as a
 * separate subscription list does on RequestProducts.
 */
namespace BralaVik
{
    public interface IPaySdkService
    {
        string GetPayConfig();

        void RequestProducts(string[] list, string[] subsList);

        void QuerySubsProducts(string[] list);

        void SupportSubs();

        void PayForProduct(string pInfo, bool subs);

        void ConsumePurchase(string purchaseData, bool subs);
    }
}
