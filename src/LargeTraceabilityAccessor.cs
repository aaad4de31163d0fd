/// <summary>
/// Fourth layout: the device-UID behaviour of the third, with a different word count.
/// </summary>
internal class LargeTraceabilityAccessor : DeviceUidTraceabilityAccessor
{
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
