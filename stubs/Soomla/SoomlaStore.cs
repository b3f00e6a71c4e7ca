// Stand-in for Soomla Store: initialisation only; nothing is ever bought.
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
}
