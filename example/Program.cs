// Does the configuration tool's part for the OEM traceability plug-in, on the tool's stand-in
// (stubs/) and an in-memory driver: builds and edits the model, writes it to the driver, reads it
// back and saves and loads it as file data.
using System;
using System.Globalization;
using System.Linq;
using CommLayer;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility.FeatureSet;

internal static class Program
{
    private const string USAGE = "usage: dotnet run --project example -- VERSION [Name=Value ...]   (VERSION: the driver's feature version, 1 to 6)";

    /// <summary>The script id of each feature version's memory layout, by version.</summary>
    internal static readonly string[] ScriptIds =
    {
        null,
        BaseTraceabilityAccessor.ScriptId,
        ExtendedTraceabilityAccessor.ScriptId,
        DeviceUidTraceabilityAccessor.ScriptId,
        LargeTraceabilityAccessor.ScriptId,
        DeviceUidTraceabilityAccessor.ScriptId,
        LargeTraceabilityAccessor.ScriptId,
    };

    /// <summary>
    /// Returns an exit code: 2 when an argument is refused, 1 when the model is invalid or driver
    /// access throws, and 0 otherwise.
    /// </summary>
    private static int Main(string[] args)
    {
        // TryParse and the 1 to 6 range keep ScriptIds[version] inside the array and off its null
        // entry at index 0, so "0", "7" or "abc" are refused.
        if (args.Length == 0 || !int.TryParse(args[0], out int version) || version < 1 || version > 6)
        {
            // With no arguments Take(1) is empty, so the message ends right after the colon.
            return Refuse("wrong VERSION: " + string.Join(" ", args.Take(1)));
        }

        IFeaturePlugin plugin = new FeatureOemTraceability.FeatureOemTraceability();
        FeatureViewModel model = plugin.GetViewModel(version);
        plugin.InitializeViewModel(null, model);
        FeatureDataHandlerBase handler = plugin.GetDataHandler(model);
        // Only the message is printed; the details object is dropped.
        handler.ErrorMessageRaised += (message, details) => Console.WriteLine("error message: " + message);

        InMemoryDriver driver = new InMemoryDriver();
        // Versions 3 and 5 share the device UID layout, and versions 4 and 6 share the large
        // layout.
        FeatureScript script = plugin.GetScript(ScriptIds[version], driver);
        // Setting Script also points the script's DataHandler back at this handler, so each item
        // the script reads is handed to HandleFeatureDataReceived.
        handler.Script = script;
        handler.ReadNode = new NetworkNode();
        // One node serves both directions, so ReadConfiguration reads the same banks that
        // WriteConfiguration wrote.
        handler.WriteNode = handler.ReadNode;

        // The format goes first, so the limits of the chosen format hold for the rest.
        foreach (string pair in args.Skip(1).OrderBy(a => a.StartsWith(OemTraceability.FormatIdentifier + "=", StringComparison.Ordinal) ? 0 : 1))
        {
            // The limit of 2 keeps any later '=' in the value, so A=b=c sets A to "b=c"; a pair
            // without '=' gives one part and is refused below.
            string[] nameValue = pair.Split('=', 2);
            if (nameValue.Length != 2 || !model.Parameters.TryGetValue(nameValue[0], out Parameter parameter))
            {
                return Refuse("unknown name: " + pair);
            }
            // The value type comes from the parameter's generic argument, so a Parameter<ushort>
            // gives UInt16.
            Type type = parameter.GetType().GetGenericArguments()[0];
            object value;
            try
            {
                // Invariant culture makes the parse the same on every machine. For a ushort
                // parameter, "300" parses, "-1" throws OverflowException and "3.5" throws
                // FormatException, and both exceptions become a refusal.
                value = Convert.ChangeType(nameValue[1], type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return Refuse($"{nameValue[0]} takes a value of type {type.Name}: {nameValue[1]}");
            }
            // Setting through the Value property runs the parameter's UpdateBoundaries and its
            // change notification, except when the new value equals the old one.
            parameter.GetType().GetProperty("Value").SetValue(parameter, value);
        }

        // Runs the model's correction delegate once, after every pair is set, so IsValid below
        // sees the statuses it leaves.
        model.CorrectModelDelegate(model);
        Print("model", model);
        // IsValid is false as soon as any parameter's status is Invalid.
        if (!model.IsValid)
        {
            Console.WriteLine("The model is not valid, so it is not written.");
            return 1;
        }

        try
        {
            handler.WriteConfiguration();
            foreach (ushort bank in script.UsedMemoryBanks())
            {
                Console.WriteLine($"memory bank {bank}:");
                // Each bank the script uses is dumped whole, 256 bytes from address 0.
                byte[] content = driver.ReadMemoryBank(handler.ReadNode, bank, 0, 256);
                // Rows of 32 bytes give 8 rows per bank; the offset is padded to 3 characters, so
                // a row prints as "  224: " followed by 64 hex digits.
                for (int address = 0; address < content.Length; address += 32)
                {
                    Console.WriteLine($"  {address,3}: {Convert.ToHexString(content, address, 32)}");
                }
            }

            // Fills handler.TempModel from the driver, which the comparison below uses.
            handler.ReadConfiguration();
        }
        catch (Exception e)
        {
            // Any exception during the write, the dump or the read-back ends the run with 1.
            Console.WriteLine($"driver access failed: {e.GetType().Name}: {e.Message}");
            return 1;
        }
        Print("read back", handler.TempModel);
        Console.WriteLine("equal to the model: " + model.EqualsViewModelFromDevice(handler.TempModel, true, true));

        IFileDataHandler fileHandler = (IFileDataHandler)handler;
        FeatureData data = fileHandler.GetFeatureData(true);
        // Loads the data just saved straight back, with enable and configuration loading both
        // allowed; a null model is skipped rather than printed.
        FeatureViewModel loaded = fileHandler.SetFeatureData(data, true, true);
        if (loaded != null)
        {
            Print("loaded from file data", loaded);
        }
        return 0;
    }

    /// <summary>
    /// Reads each Value by reflection, because Value is declared only on the generic
    /// Parameter&lt;T&gt;, and formats it with invariant culture.
    /// </summary>
    private static void Print(string title, FeatureViewModel model)
    {
        Console.WriteLine(title + ":");
        foreach (Parameter parameter in model.Parameters.Values)
        {
            object value = parameter.GetType().GetProperty("Value").GetValue(parameter);
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (text != null && text.Length > 40)
            {
                // Text over 40 characters keeps only its first 8 and last 16 characters, so a
                // 100-character value prints as 8 characters, "...", 16 characters and " (100
                // characters)".
                text = $"{text.Substring(0, 8)}...{text.Substring(text.Length - 16)} ({text.Length} characters)";
            }
            // A status is shown only when it carries a message.
            string message = string.IsNullOrEmpty(parameter.StatusMessage) ? string.Empty : $"   [{parameter.Status}: {parameter.StatusMessage}]";
            Console.WriteLine($"  {parameter.Name} = {text}{message}");
        }
    }

    /// <summary>
    /// Exit code 2 marks a refused command line, distinct from the 1 used for a model or driver
    /// failure.
    /// </summary>
    private static int Refuse(string reason)
    {
        Console.WriteLine(reason + ". " + USAGE);
        return 2;
    }
}
