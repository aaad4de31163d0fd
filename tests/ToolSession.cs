using System.Collections.Generic;
using CommLayer;
using FeatureGenerics.Scripts;
using FeatureOemTraceability;
using NetworkLayout;

/// <summary>
/// Joins the plug-in as the tool does: view model, data handler and the script of the version's
/// memory layout on an in-memory driver.
/// </summary>
internal sealed class ToolSession
{
    internal const ushort FEATURE_MB = 256;
    internal const ushort OEM_MB = 25652;

    internal ToolSession(int version)
    {
        var plugin = new FeatureOemTraceability.FeatureOemTraceability();
        this.Model = (OemTraceabilityViewModel)plugin.GetViewModel(version);
        plugin.InitializeViewModel(null, this.Model);
        this.Handler = (OemTraceabilityDataHandler)plugin.GetDataHandler(this.Model);
        this.Handler.ErrorMessageRaised += (message, details) => this.Errors.Add(message);
        this.Script = plugin.GetScript(Program.ScriptIds[version], this.Driver);
        this.Handler.Script = this.Script;
        this.Handler.ReadNode = new NetworkNode();
        this.Handler.WriteNode = this.Handler.ReadNode;
    }

    internal OemTraceabilityViewModel Model { get; }

    internal OemTraceabilityDataHandler Handler { get; }

    internal FeatureScript Script { get; }

    internal InMemoryDriver Driver { get; } = new InMemoryDriver();

    internal List<string> Errors { get; } = new List<string>();

    internal OemTraceabilityViewModelData ReadBack => (OemTraceabilityViewModelData)this.Handler.TempModel;

    internal byte[] Bank(ushort bank) => this.Driver.ReadMemoryBank(null, bank, 0, 256);
}

/// <summary>
/// A view model of another feature, for the paths that refuse one.
/// </summary>
internal sealed class OtherViewModel : FeatureGenerics.ViewModel.FeatureViewModel
{
    internal OtherViewModel()
        : base("Other", "Other", 1, null)
    {
        this.InitializeParameterDictionary();
    }

    public override object Clone() => new OtherViewModel();

    public override void InitializeParameterDictionary() => this.Parameters = new Dictionary<string, FeatureGenerics.ViewModel.Parameter>();
}
