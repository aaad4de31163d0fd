/*
 * Moves the OEM traceability settings (GTIN, identification number, format identifier, additional
 * info and, when the model supports it, the device UID flag) between the view model, saved feature
 * files and the device. SetFeatureData converts a loaded FeatureData to the model's version,
 * checks that the required items exist, and fills a clone of Model. GetFeatureData does the
 * reverse, building one single-row table per item. ReadConfiguration and WriteConfiguration drive
 * the device script, and HandleFeatureDataReceived stores each returned item in TempModel. The
 * additional info always goes through the codec that FormatFactory picks from the format
 * identifier, so the identifier has to be known before the additional info is encoded or decoded.
 */
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using System;

using System.Collections.Generic;
using System.Data;
using Utility;

/// <summary>
///  Handles the data of the OEM Traceability feature.
/// </summary>
internal class OemTraceabilityDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OemTraceabilityDataHandler"/> class with the viewmodel.
    /// </summary>
    public OemTraceabilityDataHandler(OemTraceabilityViewModel viewModel)
        : base(viewModel, FeatureSet.OemTraceability.FeatureId)
    {
    }

    /// <summary>
    /// Model of the feature.
    /// </summary>
    private new OemTraceabilityViewModelData Model => (OemTraceabilityViewModelData)base.Model;

    /// <summary>
    /// Model of the temp feature.
    /// </summary>
    private new OemTraceabilityViewModelData TempModel => (OemTraceabilityViewModelData)base.TempModel;

    /// <summary>
    /// Method to check Validity of view model.
    /// </summary>
    /// <returns> returns wherther viewmodel is valid or not.</returns>
    public bool IsDataValidForSaving()
    {
        // Returns the stored validity flag of the base model as it is and does not run validation
        // again.
        return base.Model.IsValid;
    }

    /// <summary>
    /// Method to set feature data from saved data file 
    /// </summary>
    /// <param name="data">Object representing the feature data of the file</param>
    /// <param name="allowLoadingEnabled"> To allow loading enable.</param>
    /// <param name="allowLoadingConfiguration"> To allow loading configuration.</param>
    /// <returns> Returns viewmodel </returns> 
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // The model's own feature version is the version that the file data must be converted to.
        int version = base.Model.FeatureVersion;
        IFeatureConversion conversion = new FeatureConversion();

        // If no conversion to that version exists, loading stops and the error names both the
        // file's feature id and its version.
        bool conversionPossible = conversion.ConversionPossible(data, version);

        if (conversionPossible)
        {
            try
            {
                // Any exception thrown by ConvertData is reported as invalid loaded data, and the
                // method returns null instead of a view model.
                List<string> errorMessages = new List<string>();
                conversion.ConvertData(data, version, errorMessages);
            }
            catch (Exception)
            {
                base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_LoadedDataIsNotValid, data.FeatureId), null);
                return null;
            }
        }
        else
        {
            base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, data.FeatureId, data.FeatureVersion), null);
            return null;
        }

        // All four required items must be present, otherwise null is returned. The UseDeviceUid
        // item is not checked here; it is read below only when Model.HasUseDeviceUid is set.
        if (!data.ItemData.ContainsKey(FeatureSet.OemTraceability.OemGtin))
        {
            base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, base.FeatureId), null);
            return null;
        }

        if (!data.ItemData.ContainsKey(FeatureSet.OemTraceability.OemIdentificationNumber))
        {
            base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, base.FeatureId), null);
            return null;
        }

        if (!data.ItemData.ContainsKey(FeatureSet.OemTraceability.AdditionalInfo))
        {
            base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, base.FeatureId), null);
            return null;
        }

        if (!data.ItemData.ContainsKey(FeatureSet.OemTraceability.FormatIdentifier))
        {
            base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, base.FeatureId), null);
            return null;
        }

        // Loading works on a clone, so Model stays unchanged. When allowLoadingConfiguration is
        // false, the clone keeps the current values and is only validated.
        OemTraceabilityViewModelData element = (OemTraceabilityViewModelData)Model.Clone();

        if (allowLoadingConfiguration)
        {
            FeatureItemData item = data.ItemData[FeatureSet.OemTraceability.OemGtin];
            // Each item holds its value in row 0 of a column named like the item. The casts expect
            // the column types that GetFeatureData writes: string, ushort or bool.
            element.Gtin.Value = (string)item.FeatureData.Rows[0][FeatureSet.OemTraceability.OemGtin];

            item = data.ItemData[FeatureSet.OemTraceability.OemIdentificationNumber];
            element.IdentificationNumber.Value = (string)item.FeatureData.Rows[0][FeatureSet.OemTraceability.OemIdentificationNumber];

            // The format identifier is read before the additional info because it selects the
            // codec. The codec may overwrite it again: the ASCII converter sets it to 0.
            item = data.ItemData[FeatureSet.OemTraceability.FormatIdentifier];
            element.FormatIdentifier.Value = (ushort)item.FeatureData.Rows[0][FeatureSet.OemTraceability.FormatIdentifier];

            item = data.ItemData[FeatureSet.OemTraceability.AdditionalInfo];
            // With the ASCII converter the text is encoded and then decoded. A non-ASCII character
            // such as 'é' becomes '?', and NUL characters at either end are trimmed, so "AB\0\0"
            // is stored as "AB".
            FormatFactory.CreateFormat(element.FormatIdentifier.Value).SetValueFromText((string)item.FeatureData.Rows[0][FeatureSet.OemTraceability.AdditionalInfo], element);

            if (Model.HasUseDeviceUid)
            {
                item = data.ItemData[FeatureSet.OemTraceability.UseDeviceUid];
                element.UseDeviceUid.Value = (bool)item.FeatureData.Rows[0][FeatureSet.OemTraceability.UseDeviceUid];
            }
        }

        // Validation sets the item statuses on the returned element. An element that fails
        // validation is still returned, not null.
        element.Validate();

        return element;
    }

    /// <summary>
    /// Method to get feature data ready to save to a file 
    /// </summary>
    /// <param name="allowSaving">To allow saving or not</param>
    /// <returns>Returns Object representing the feature data of the file</returns>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // The header (id, extension and version) is always filled in. For an invalid model an
        // error is raised and the data is returned without any items.
        FeatureData data = new FeatureData(base.FeatureId, base.Model.FeatureIdExtension, base.Model.FeatureVersion);

        if (!Model.IsValid)
        {
            string errorMessage = string.Format(
                FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid,
                base.FeatureId);

            base.InvokeErrorMessage(errorMessage, null);
            return data;
        }

        // When saving is not allowed, only the header is returned, with no items.
        if (allowSaving)
        {
            // Each item becomes a one-column, one-row table whose table name, column name and item
            // key all match. SetFeatureData reads them back under the same names.
            DataTable dataTableGtin = new DataTable(FeatureSet.OemTraceability.OemGtin);
            dataTableGtin.Columns.Add(FeatureSet.OemTraceability.OemGtin, typeof(string));
            dataTableGtin.Rows.Add(Model.Gtin.Value);

            FeatureItemData dataItemGtin = new FeatureItemData
            {
                ItemName = FeatureSet.OemTraceability.OemGtin,
                FeatureData = dataTableGtin
            };

            data.ItemData.Add(dataItemGtin.ItemName, dataItemGtin);

            DataTable dataTableOemIdentificationNumber = new DataTable(FeatureSet.OemTraceability.OemIdentificationNumber);
            dataTableOemIdentificationNumber.Columns.Add(FeatureSet.OemTraceability.OemIdentificationNumber, typeof(string));
            dataTableOemIdentificationNumber.Rows.Add(Model.IdentificationNumber.Value);

            FeatureItemData dataItemOemIdentificationNumber = new FeatureItemData
            {
                ItemName = FeatureSet.OemTraceability.OemIdentificationNumber,
                FeatureData = dataTableOemIdentificationNumber
            };

            data.ItemData.Add(dataItemOemIdentificationNumber.ItemName, dataItemOemIdentificationNumber);

            DataTable dataTableFormatIdentifier = new DataTable(FeatureSet.OemTraceability.FormatIdentifier);
            dataTableFormatIdentifier.Columns.Add(FeatureSet.OemTraceability.FormatIdentifier, typeof(ushort));
            dataTableFormatIdentifier.Rows.Add(Model.FormatIdentifier.Value);

            FeatureItemData dataItemFormatIdentifier = new FeatureItemData
            {
                ItemName = FeatureSet.OemTraceability.FormatIdentifier,
                FeatureData = dataTableFormatIdentifier
            };

            data.ItemData.Add(dataItemFormatIdentifier.ItemName, dataItemFormatIdentifier);

            DataTable dataTableAdditionalInfo = new DataTable(FeatureSet.OemTraceability.AdditionalInfo);
            dataTableAdditionalInfo.Columns.Add(FeatureSet.OemTraceability.AdditionalInfo, typeof(string));
            // The additional info is saved as codec text rather than device bytes. For the ASCII
            // format this is the unpadded value, and SetFeatureData decodes it again through
            // SetValueFromText.
            dataTableAdditionalInfo.Rows.Add(FormatFactory.CreateFormat(Model.FormatIdentifier.Value).GetValueText(Model));

            FeatureItemData dataItemAdditionalInfo = new FeatureItemData
            {
                ItemName = FeatureSet.OemTraceability.AdditionalInfo,
                FeatureData = dataTableAdditionalInfo
            };

            data.ItemData.Add(dataItemAdditionalInfo.ItemName, dataItemAdditionalInfo);

            // The UID item is written only for models that have it, which matches the conditional
            // read in SetFeatureData.
            if (Model.HasUseDeviceUid)
            {
                DataTable dataTableUseDeviceUid = new DataTable(FeatureSet.OemTraceability.UseDeviceUid);
                dataTableUseDeviceUid.Columns.Add(FeatureSet.OemTraceability.UseDeviceUid, typeof(bool));
                dataTableUseDeviceUid.Rows.Add(Model.UseDeviceUid.Value);

                FeatureItemData dataItemUseDeviceUid = new FeatureItemData
                {
                    ItemName = FeatureSet.OemTraceability.UseDeviceUid,
                    FeatureData = dataTableUseDeviceUid
                };

                data.ItemData.Add(dataItemUseDeviceUid.ItemName, dataItemUseDeviceUid);
            }
        }

        return data;
    }

    /// <summary>
    /// Method to read feature data from device using communication
    /// </summary>
    public override void ReadConfiguration()
    {
        // The additional info handler chooses its codec from TempModel.FormatIdentifier, so the
        // format identifier has to be received before the additional info bytes are decoded.
        OemTraceabilityFeature script = (OemTraceabilityFeature)Script;
        ExecuteReadWriteFunction(() => { script.ReadGtin(this.ReadNode); }, FeatureSet.OemTraceability.OemGtin);
        ExecuteReadWriteFunction(() => { script.ReadIdentificationNumber(this.ReadNode); }, FeatureSet.OemTraceability.OemIdentificationNumber);
        ExecuteReadWriteFunction(() => { script.ReadFormatIdentifier(this.ReadNode); }, FeatureSet.OemTraceability.FormatIdentifier);
        ExecuteReadWriteFunction(() => { script.ReadAdditionalInfo(this.ReadNode); }, FeatureSet.OemTraceability.AdditionalInfo);
        // When the model has the UID setting, Script must also be a DeviceUidTraceabilityAccessor,
        // otherwise this cast throws.
        if (TempModel.HasUseDeviceUid)
        {
            ExecuteReadWriteFunction(() => { ((DeviceUidTraceabilityAccessor)Script).ReadUseDeviceUid(this.ReadNode); }, FeatureSet.OemTraceability.UseDeviceUid);
        }
    }

    /// <summary>
    /// Method to write feature data to device using communication
    /// </summary>
    public override void WriteConfiguration()
    {
        // Values come from Model, not TempModel. The additional info is sent as codec bytes. The
        // ASCII codec pads with NULs to AdditionalInfoLength, so "AB" with a length of 4 is sent
        // as 41 42 00 00.
        OemTraceabilityFeature script = (OemTraceabilityFeature)Script;
        ExecuteReadWriteFunction(() => { script.WriteGtin(Model.Gtin.Value, this.WriteNode); }, FeatureSet.OemTraceability.OemGtin);
        ExecuteReadWriteFunction(() => { script.WriteIdentificationNumber(Model.IdentificationNumber.Value, this.WriteNode); }, FeatureSet.OemTraceability.OemIdentificationNumber);
        ExecuteReadWriteFunction(() => { script.WriteFormatIdentifier(Model.FormatIdentifier.Value, this.WriteNode); }, FeatureSet.OemTraceability.FormatIdentifier);
        ExecuteReadWriteFunction(() => { script.WriteAdditionalInfo(FormatFactory.CreateFormat(Model.FormatIdentifier.Value).GetValueBytes(Model), this.WriteNode); }, FeatureSet.OemTraceability.AdditionalInfo);
        if (Model.HasUseDeviceUid)
        {
            ExecuteReadWriteFunction(() => { ((DeviceUidTraceabilityAccessor)Script).WriteUseDeviceUid(Model.UseDeviceUid.Value, this.WriteNode); }, FeatureSet.OemTraceability.UseDeviceUid);
        }
    }

    /// <summary>
    /// Method to receive Feature Data
    /// </summary>
    public override void HandleFeatureDataReceived(string featureName)
    {
        // Each call handles one item. The value is in row 0 of a column named like the item, and
        // its field type depends on the item. Feature names that match no branch leave TempModel
        // unchanged.
        DataTable dataTable = Script.GetData(featureName);

        if (featureName == FeatureSet.OemTraceability.OemGtin)
        {
            TempModel.Gtin.Value = dataTable.Rows[0].Field<string>(FeatureSet.OemTraceability.OemGtin);
        }
        else if (featureName == FeatureSet.OemTraceability.OemIdentificationNumber)
        {
            TempModel.IdentificationNumber.Value = dataTable.Rows[0].Field<string>(FeatureSet.OemTraceability.OemIdentificationNumber);
        }
        else if (featureName == FeatureSet.OemTraceability.FormatIdentifier)
        {
            TempModel.FormatIdentifier.Value = dataTable.Rows[0].Field<UInt16>(FeatureSet.OemTraceability.FormatIdentifier);
        }
        else if (featureName == FeatureSet.OemTraceability.AdditionalInfo)
        {
            // The raw bytes are decoded by the codec for the identifier already received. The
            // ASCII codec trims NULs at both ends and resets FormatIdentifier to 0.
            FormatFactory.CreateFormat(TempModel.FormatIdentifier.Value).SetValueFromBytes(dataTable.Rows[0].Field<byte[]>(FeatureSet.OemTraceability.AdditionalInfo), TempModel);
        }
        else if (featureName == FeatureSet.OemTraceability.UseDeviceUid)
        {
            TempModel.UseDeviceUid.Value = dataTable.Rows[0].Field<bool>(FeatureSet.OemTraceability.UseDeviceUid);
        }
    }

    /// <summary>
    /// Method to set additional script requirements
    /// </summary>
    protected override void SetAdditionalScriptRequirements()
    {
        // The UID setting is turned on only when the model has it and the script supports it. The
        // `as` cast yields null instead of throwing, so other scripts are left untouched.
        if (Model.HasUseDeviceUid)
        {
            DeviceUidTraceabilityAccessor script = this.Script as DeviceUidTraceabilityAccessor;
            if (script != null)
            {
                script.UseDeviceUidSetting = true;
            }
        }
    }
}
