/*
 * Analytics contract covering a user id and user properties, plus named events and purchases with
 * JSON payloads.
 */
namespace BralaVik
{
    public interface IAnalyticsSdkService
    {
        void SetUserId(string id);
        void SetUserProperty(string key, string value);
        void SendEvent(string key, string json);
        void SendPurchaseEvent(double price, string currencyCode, string json);
    }
}
