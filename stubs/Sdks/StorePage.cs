// Stand-in for opening the app's page in a phone app store: logs the page it would open.
using UnityEngine;

namespace StorePageSdk
{
    public static class StorePage
    {
        /// <summary>store names the app store, appId the app's id there.</summary>
        public static void Open(string store, string appId)
        {
            Debug.Log("[StorePage] opened the page of " + appId + " in " + store);
        }
    }
}
