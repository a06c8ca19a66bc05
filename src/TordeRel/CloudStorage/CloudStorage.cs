using System;
using System.Collections;
using System.IO;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel.CloudStorage
{
    /// <summary>Whether the profile is kept in the cloud.</summary>
    public class CloudStorageConfiguration : InitializationBehaviour
    {
        public bool enableCloud;
    }

    /// <summary>
    /// Tells when a cloud player's profile starts initialising, so that the profile is read again. This build has no
    /// cloud backend, so it is never raised.
    /// </summary>
    public class CloudStorageInstantiator : InitializationBehaviour
    {
        public event Action PlayerProfileInitializationBegan;
    }

    /// <summary>
    /// The files of the game (paths under the persistent data path), synced once it wakes. With the cloud off, and
    /// in this build, which has no cloud backend, the files stay on the device and the sync is done at once.
    /// </summary>
    public class CloudStorage : SyncInitializationBehaviour
    {
        private CloudStorageConfiguration configuration;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitAll(base.AwakeEx(), GetService(ref configuration));
            StartSyncronization();
        }

        protected override IEnumerable Sync(SyncMode mode)
        {
            if (configuration.enableCloud)
                Debug.LogWarning("No cloud backend in this build: the files stay on the device");
            yield break;
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }
    }
}
