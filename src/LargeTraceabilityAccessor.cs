/// <summary>
/// Extends the device-UID accessor with no new reads or writes; it differs only in the WordCount
/// value it reports.
/// </summary>
internal class LargeTraceabilityAccessor : DeviceUidTraceabilityAccessor
{
    internal new const string ScriptId = nameof(LargeTraceabilityAccessor);
    private const int ADD_INFO_LENGTH = 236;

    public LargeTraceabilityAccessor(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
    }

    protected override byte WordCount
    {
        get
        {
            return (byte)NumericConstants.fm(40);
        }
    }
}
