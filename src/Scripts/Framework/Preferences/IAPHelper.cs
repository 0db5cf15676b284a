public static class IAPHelper
{
    public struct PurchasedStorePackageProductEvent
    {
        public string storeProductID;
    }
}
