/*
 * Reads and writes OEM traceability values on a network node: the format identifier,
 * identification number, GTIN and an additional info byte block. The constructor registers one
 * single-column table per value in FeatureData, keyed by the same name the read and write methods
 * use. Each Read method empties its table, then queues a device access through QueueAction tagged
 * with that key and a Reading status. Write methods queue their access with a Writing status and
 * leave the tables alone. Subclasses supply the device access, except for additional info, which
 * is read here from a memory bank and stored by a callback.
 */
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using NetworkLayout;
using System.Data;
using Utility;
using Utility.FeatureSet;

/// <summary>
/// Base class for any script that uses this feature.
/// </summary>
internal abstract class OemTraceabilityFeature : FeatureScript
{
	#region Fields
	/// <summary>
	/// Memory bank passed to ReadMemoryBank when the additional info block is read.
	/// </summary>
	protected const ushort FEATURE_MB = 0x0100;

	/// <summary>
	/// Address in that bank where the additional info block starts.
	/// </summary>
	protected const byte ADD_INFO_START_ADDR = 19;

	#endregion End of fields region

	#region Abstract Properties

	/// <summary>
	/// Number of words read from ADD_INFO_START_ADDR, so each subclass sets the block length.
	/// </summary>
	protected abstract byte WordCount { get; }

	#endregion End of Abstract Properties region

	#region Abstract Methods

	protected abstract void ReadGtinFromDevice(NetworkNode node);

	protected abstract void ReadIdentificationNumberFromDevice(NetworkNode node);

	protected abstract void ReadFormatIdentifierFromDevice(NetworkNode node);

	protected abstract void WriteGtinToDevice(string value, NetworkNode node);

	protected abstract void WriteIdentificationNumberToDevice(string value, NetworkNode node);

	protected abstract void WriteFormatIdentifierToDevice(ushort value, NetworkNode node);

	protected abstract void WriteAdditionalInfoToDevice(byte[] value, NetworkNode node);

	#endregion End of abstract methods region

	#region Constructors

	/// <summary>
	/// Constructor for this base class.
	/// Initializes the <see cref="FeatureScript.FeatureData"/> property from the parent class.
	/// </summary>
	/// <param name="commManager">The communication manager instance used by all scripts.</param>
	protected OemTraceabilityFeature(ICommunicationManager commManager)
		: base(commManager, null)
	{
		// Each table, its only column and its FeatureData key share one name. Code that fills or
		// reads a value finds it by that constant, and the column type fixes what a row may hold.
		var formatTable = new DataTable(OemTraceability.FormatIdentifier);
		formatTable.Columns.Add(OemTraceability.FormatIdentifier, typeof(ushort));
		FeatureData.Add(OemTraceability.FormatIdentifier, formatTable);

		var identificationTable = new DataTable(OemTraceability.OemIdentificationNumber);
		identificationTable.Columns.Add(OemTraceability.OemIdentificationNumber, typeof(string));
		FeatureData.Add(OemTraceability.OemIdentificationNumber, identificationTable);

		var gtinTable = new DataTable(OemTraceability.OemGtin);
		gtinTable.Columns.Add(OemTraceability.OemGtin, typeof(string));
		FeatureData.Add(OemTraceability.OemGtin, gtinTable);

		// No read or write method of this class targets this table.
		var uidUsageTable = new DataTable(OemTraceability.UseDeviceUid);
		uidUsageTable.Columns.Add(OemTraceability.UseDeviceUid, typeof(bool));
		FeatureData.Add(OemTraceability.UseDeviceUid, uidUsageTable);

		var additionalInfoTable = new DataTable(OemTraceability.AdditionalInfo);
		additionalInfoTable.Columns.Add(OemTraceability.AdditionalInfo, typeof(byte[]));
		FeatureData.Add(OemTraceability.AdditionalInfo, additionalInfoTable);
	}
	#endregion End of constructors region
	internal void ReadGtin(NetworkNode node)
	{
		// Clearing runs before the read is only queued, so until the read stores a row the table
		// is empty instead of holding the previous value.
		FeatureData[OemTraceability.OemGtin].Clear();
		QueueAction(() => ReadGtinFromDevice(node), OemTraceability.OemGtin, CommLayerInterface.ReadWriteStatus.Reading, node);
	}

	internal void WriteGtin(string value, NetworkNode node)
	{
		// Writing leaves the GTIN table unchanged, so only a later ReadGtin shows what the device
		// holds.
		QueueAction(() => WriteGtinToDevice(value, node), OemTraceability.OemGtin, CommLayerInterface.ReadWriteStatus.Writing, node);
	}

	internal void ReadIdentificationNumber(NetworkNode node)
	{
		FeatureData[OemTraceability.OemIdentificationNumber].Clear();
		QueueAction(() => ReadIdentificationNumberFromDevice(node), OemTraceability.OemIdentificationNumber, CommLayerInterface.ReadWriteStatus.Reading, node);
	}

	internal void WriteIdentificationNumber(string value, NetworkNode node)
	{
		QueueAction(() => WriteIdentificationNumberToDevice(value, node), OemTraceability.OemIdentificationNumber, CommLayerInterface.ReadWriteStatus.Writing, node);
	}

	internal void ReadFormatIdentifier(NetworkNode node)
	{
		FeatureData[OemTraceability.FormatIdentifier].Clear();
		QueueAction(() => ReadFormatIdentifierFromDevice(node), OemTraceability.FormatIdentifier, CommLayerInterface.ReadWriteStatus.Reading, node);
	}

	internal void WriteFormatIdentifier(ushort value, NetworkNode node)
	{
		QueueAction(() => WriteFormatIdentifierToDevice(value, node), OemTraceability.FormatIdentifier, CommLayerInterface.ReadWriteStatus.Writing, node);
	}

	internal void ReadAdditionalInfo(NetworkNode node)
	{
		FeatureData[OemTraceability.AdditionalInfo].Clear();
		// Unlike the other reads, this one goes through the memory bank read defined here instead
		// of an abstract method.
		QueueAction(() => ReadAdditionalInfoFromMemory(node), OemTraceability.AdditionalInfo, CommLayerInterface.ReadWriteStatus.Reading, node);
	}

	internal void WriteAdditionalInfo(byte[] value, NetworkNode node)
	{
		QueueAction(() => WriteAdditionalInfoToDevice(value, node), OemTraceability.AdditionalInfo, CommLayerInterface.ReadWriteStatus.Writing, node);
	}

	/// <summary>
	/// Reads the additional info block from the feature memory bank.
	/// </summary>
	/// <param name="node"></param>
	protected void ReadAdditionalInfoFromMemory(NetworkNode node)
	{
		// The return value is discarded, and the data reaches FeatureData only through the
		// StoreAdditionalInfoRow callback.
		_ = ReadMemoryBank(FEATURE_MB, ADD_INFO_START_ADDR, WordCount, StoreAdditionalInfoRow, node);
	}

	/// <summary>
	/// Stores the additional info read from the device.
	/// </summary>
	/// <param name="message"></param>
	protected void StoreAdditionalInfoRow(CommunicationMessage message)
	{
		// Each response message adds one row holding its raw Data bytes. The table is cleared only
		// in ReadAdditionalInfo, so rows from several responses accumulate.
		var additionalInfoRows = FeatureData[OemTraceability.AdditionalInfo].Rows;
		_ = additionalInfoRows.Add(message.Data);
	}
}
