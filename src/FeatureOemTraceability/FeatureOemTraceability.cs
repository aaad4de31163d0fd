/*
 * Plugs the OEM traceability feature into the feature framework under a fixed feature id. It
 * builds the matching script accessor, view model and data handler on request. GetScript maps each
 * known script id to a new accessor bound to the given communication manager. The view model's
 * formats are then set up from the device properties.
 */
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureOemTraceability
{
    public class FeatureOemTraceability : IFeaturePlugin
    {
        public string FeatureId
        {
            get { return FeatureSet.OemTraceability.FeatureId; }
        }

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            // An unknown script id gets null.
            if (scriptId == BaseTraceabilityAccessor.ScriptId)
                return new BaseTraceabilityAccessor(commManager);

            if (scriptId == ExtendedTraceabilityAccessor.ScriptId)
                return new ExtendedTraceabilityAccessor(commManager);

            if (scriptId == DeviceUidTraceabilityAccessor.ScriptId)
                return new DeviceUidTraceabilityAccessor(commManager);

            if (scriptId == LargeTraceabilityAccessor.ScriptId)
                return new LargeTraceabilityAccessor(commManager);

            return null;
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The feature's own id and short name are always used, together with the requested
            // version.
            return new OemTraceabilityViewModel(FeatureSet.OemTraceability.FeatureId, FeatureSet.OemTraceability.ShortName, featureVersion);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            LuminaireInfoFormatConfigurator.ConfigureContentFormats(properties, viewModel);
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // The cast uses "as", so a view model of another type gives the handler null.
            return new OemTraceabilityDataHandler(viewModel as OemTraceabilityViewModel);
        }
    }
}
