// Stand-in for Soomla Store: initialisation and the purchase calls, which always answer unpaid.
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
    }

    public static class SoomlaStore
    {
        public static bool Initialize(IStoreAssets storeAssets)
        {
            Debug.Log("store: initialized with " + storeAssets.GetType().Name);
            return true;
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            Debug.Log("store: not paid " + itemId);
        }

        public static int GetItemBalance(string itemId)
        {
            return 0;
        }
    }
}
