// Stands in for the Batch SDK (batch.com), namespace Batch: the classes its delegates and the game use.
// The SDK's enums and delegates are the project's own fragment, src/Assets/Plugins/Batch.cs.
// There is no Batch service here: a restore answers at once with no features.
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
    /// <summary>An offer redeemed from a code (only named by the SDK's delegates).</summary>
    public class Offer
    {
    }

    /// <summary>Details of a failed code redemption (only named by the SDK's delegates).</summary>
    public class CodeErrorInfo
    {
    }

    /// <summary>A feature unlocked through Batch: its reference and value.</summary>
    public class Feature
    {
        public Feature(string reference, string value)
        {
            Reference = reference;
            Value = value;
        }

        public string Reference { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>The Batch unlock module: restoring what the player got through Batch.</summary>
    public class UnlockModule
    {
        public event RestoreSuccessHandler RestoreSuccess;

        public event RestoreFailedHandler RestoreFailed;

        /// <summary>Restores the player's features: here, none.</summary>
        public void Restore()
        {
            Debug.Log("Batch: restore answered with no features");
            RestoreSuccess?.Invoke(new List<Feature>());
        }
    }

    /// <summary>The entry point to the Batch SDK.</summary>
    public class BatchPlugin
    {
        private readonly UnlockModule unlock = new UnlockModule();

        public UnlockModule Unlock
        {
            get { return unlock; }
        }
    }
}
