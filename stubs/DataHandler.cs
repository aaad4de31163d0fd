// Stand-in for the data handler part of the tool's FeatureGenerics library: the handler base that
// joins a feature's view model to its script, and the feature data saved to and loaded from files.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics.DataHandler
{
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript script;

        protected FeatureDataHandlerBase(FeatureViewModel viewModel, string featureId)
        {
            this.Model = viewModel;
            this.TempModel = (FeatureViewModel)viewModel?.Clone();
            this.FeatureId = featureId;
        }

        /// <summary>
        /// Raised with each error message the handler reports, and its details.
        /// </summary>
        public event Action<string, object> ErrorMessageRaised;

        public FeatureViewModel Model { get; }

        /// <summary>
        /// A clone of the model made with the handler, which reads from the driver fill.
        /// </summary>
        public FeatureViewModel TempModel { get; }

        public string FeatureId { get; }

        public NetworkNode ReadNode { get; set; }

        public NetworkNode WriteNode { get; set; }

        /// <summary>
        /// Set by the tool; the script then hands each item it reads to HandleFeatureDataReceived.
        /// </summary>
        public FeatureScript Script
        {
            get
            {
                return this.script;
            }
            set
            {
                this.script = value;
                this.script.DataHandler = this;
                this.SetAdditionalScriptRequirements();
            }
        }

        public abstract void ReadConfiguration();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected abstract void SetAdditionalScriptRequirements();

        protected void ExecuteReadWriteFunction(Action function, string itemName)
        {
            function();
        }

        protected void InvokeErrorMessage(string message, object details)
        {
            this.ErrorMessageRaised?.Invoke(message, details);
        }
    }

    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            this.FeatureId = featureId;
            this.FeatureIdExtension = featureIdExtension;
            this.FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }

        public int? FeatureIdExtension { get; }

        public int FeatureVersion { get; set; }

        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }

        public DataTable FeatureData { get; set; }

        /// <summary>
        /// The file form of FeatureData.
        /// </summary>
        public SerializableDataTable Data
        {
            get { return this.FeatureData == null ? null : new SerializableDataTable(this.FeatureData); }
        }
    }

    public class SerializableDataTable
    {
        public SerializableDataTable(DataTable table)
        {
            this.Columns = table.Columns.Cast<DataColumn>().Select(c => new SerializableDataColumn { Type = c.DataType.FullName }).ToList();
        }

        public List<SerializableDataColumn> Columns { get; }
    }

    public class SerializableDataColumn
    {
        /// <summary>
        /// The full name of the column's data type.
        /// </summary>
        public string Type { get; set; }
    }
}
