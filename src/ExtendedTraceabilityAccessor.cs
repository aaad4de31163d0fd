/// <summary>
/// Does the same traceability reads and writes as BaseTraceabilityAccessor; the only override is
/// the WordCount value it reports.
/// </summary>
internal class ExtendedTraceabilityAccessor : BaseTraceabilityAccessor
{
    internal new const string ScriptId = nameof(ExtendedTraceabilityAccessor);
    private const int ADD_INFO_LENGTH = 81;

    public ExtendedTraceabilityAccessor(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
    }

    protected override byte WordCount
    {
        get
        {
            return (byte)NumericConstants.fm(25);
        }
    }
}
