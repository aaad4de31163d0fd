/*
 * View model for OEM traceability that subscribes to its events when constructed. Copy drops those
 * subscriptions while the base class copies the other model's data. It then raises a synchronous
 * change notification and subscribes again.
 */
using CommLayerInterface;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System.Diagnostics.CodeAnalysis;
using Utility.FeatureSet;

namespace FeatureOemTraceability
{
    public sealed class OemTraceabilityViewModel : OemTraceabilityViewModelData
    {
        public OemTraceabilityViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            this.SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            this.UnsubscribeEvents();
            base.Copy(model);
            this.InvokeViewModelChanged(asynchronous: false);
            this.SubscribeEvents();
        }
    }
}
