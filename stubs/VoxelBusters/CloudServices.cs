// Plain stand-in for VoxelBusters Native Plugins' cloud services (iCloud / Google Play key-value store): an
// in-memory key-value store that lives as long as the process (the "cloud" outlives a game restart); nothing is
// sent anywhere. A change made by another device arrives by a call: RaiseChangedExternally(...). No real service
// behind it.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason
    {
        SERVER_CHANGE,
        INITIAL_SYNC,
        QUOTA_VIOLATION,
        ACCOUNT_CHANGED,
        ALL_REMOVED,
    }

    public static class NPBinding
    {
        public static CloudServices CloudServices { get; } = new CloudServices();
    }

    public class CloudServices
    {
        /// <summary>The store's values were changed from outside (another device, the account, the quota): the
        /// reason and the keys changed.</summary>
        public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public string GetString(string key)
        {
            return _values.TryGetValue(key, out var value) ? value as string : null;
        }

        public void SetString(string key, string value) { _values[key] = value; }

        public void SetLong(string key, long value) { _values[key] = value; }

        public void SetDouble(string key, double value) { _values[key] = value; }

        public void RemoveKey(string key) { _values.Remove(key); }

        /// <summary>Nothing to exchange with: the in-memory store is always in sync.</summary>
        public void Synchronise()
        {
        }

        /// <summary>Input: another device or the service changed the store (the test or host sets the values
        /// first); the game's handlers get the reason and the keys.</summary>
        public void RaiseChangedExternally(eCloudDataStoreValueChangeReason reason, params string[] changedKeys)
        {
            KeyValueStoreDidChangeExternallyEvent?.Invoke(reason, changedKeys);
        }
    }
}
