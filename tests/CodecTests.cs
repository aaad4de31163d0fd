/*
 * Tests the converters that FormatFactory.CreateFormat returns for a format identifier:
 * GetValueBytes lays a model's fields out as bytes, and SetValueFromBytes reads bytes back into a
 * model. Each test builds its model through ToolSession with the format set, then checks fixed
 * bytes at their offsets. The tests of formats 1, 3 and 200 then decode the bytes into a fresh
 * model and require it to equal the written one. Formats 2 and 7 fall back to the plain ASCII
 * converter.
 */
using System;
using System.Linq;
using System.Text;
using FeatureOemTraceability;
using Xunit;

/// <summary>
/// The bytes of each content format at their offsets, and their way back into a model.
/// </summary>
public class CodecTests
{
    /// <summary>
    /// Uses feature version 6 unless another version is given.
    /// </summary>
    private static OemTraceabilityViewModel Model(ushort format, int version = 6)
    {
        OemTraceabilityViewModel model = new ToolSession(version).Model;
        model.FormatIdentifier.Value = format;
        return model;
    }

    private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

    /// <summary>
    /// The read model always uses the default version 6, whatever version the written model used,
    /// and it is compared on enable and configuration parameters alike.
    /// </summary>
    private static void AssertDecodesBack(ushort format, byte[] bytes, OemTraceabilityViewModel written)
    {
        OemTraceabilityViewModel read = Model(format);
        FormatFactory.CreateFormat(format).SetValueFromBytes(bytes, read);
        Assert.True(written.EqualsViewModelFromDevice(read, true, true));
    }

    [Fact]
    public void Format0PadsTheTextToTheLayoutAndTrimsItWhenRead()
    {
        OemTraceabilityViewModel model = Model(0, 1);
        model.AdditionalInfo.Value = "note";

        byte[] bytes = FormatFactory.CreateFormat(0).GetValueBytes(model);

        // The 4 text bytes are followed by 38 zero bytes, so this output is 42 bytes long.
        Assert.Equal(Ascii("note").Concat(new byte[38]), bytes);
        model.FormatIdentifier.Value = 1;
        // Decoding trims the NULs on both sides and sets the format identifier back to 0, even
        // though it was set to 1 just before.
        FormatFactory.CreateFormat(0).SetValueFromBytes(Ascii("\0text\0\0"), model);
        Assert.Equal("text", model.AdditionalInfo.Value);
        Assert.Equal(0, model.FormatIdentifier.Value);
    }

    [Theory]
    [InlineData((ushort)2)]
    [InlineData((ushort)7)]
    public void OtherFormatsFallBackToPlainText(ushort format)
    {
        // Formats 2 and 7 have no converter of their own here, so the factory returns the ASCII
        // one.
        Assert.IsType<AsciiAdditionalInfoConverter>(FormatFactory.CreateFormat(format));
    }

    [Fact]
    public void Format1LaysItsFieldsBigEndianFromByte0AndTheTextFrom31()
    {
        OemTraceabilityViewModel model = Model(1);
        model.NominalInputPower.Value = 0x1234;
        model.MinAcMainsVoltage.Value = 220;
        model.MaxAcMainsVoltage.Value = 0x0102;
        model.InputPowerAtNominalInputPower.Value = 95;
        model.DaliDimLevelPfZeroDotSeven.Value = 70;
        model.IndependentOccupancySensorPresent.Value = true;
        model.LsiDevicePresent.Value = true;
        model.LuminaireLightSource.Value = 4;
        model.LuminaireColorCode.Value = 2;
        model.NominalLightOutput.Value = 0xABCD;
        model.Cct.Value = 3000;
        model.DistributionType.Value = 5;
        model.LuminaireDateOfManufacture.Value = "2312";
        model.LuminaireManufacturerName.Value = "Acme";
        model.LuminaireStyle.Value = "Bay";
        model.AdditionalInfo.Value = "note";

        byte[] bytes = FormatFactory.CreateFormat(1).GetValueBytes(model);

        Assert.Equal(236, bytes.Length);
        // Fields are big-endian: 0x1234 gives 12 34, 220 gives 00 DC, 95 gives 5F, 70 gives 46 at
        // byte 10 and 3000 gives 0B B8 at bytes 16 and 17. The date text "2312" is stored as the
        // number 2312, which is 09 08, in bytes 19 and 20.
        Assert.Equal(Convert.FromHexString("123400DC01025F00000046030402ABCD0BB8050908"), bytes.Take(21));
        // The name field takes 7 bytes from byte 21, "Acme" plus 3 NULs, so the style starts at 28
        // and the text at 31.
        Assert.Equal(Ascii("Acme\0\0\0Baynote"), bytes.Skip(21).Take(14));
        AssertDecodesBack(1, bytes, model);
    }

    [Fact]
    public void Format3FollowsTheDaliPart251Layout()
    {
        OemTraceabilityViewModel model = Model(3);
        model.LuminaireDateOfManufacture.Value = "2312";
        model.NominalInputPower.Value = 300;
        model.PowerMinDimLevel.Value = 12;
        model.MinAcMainsVoltage.Value = 220;
        model.MaxAcMainsVoltage.Value = 240;
        model.NominalLightOutput.Value = 70000;
        model.Cri.Value = 80;
        model.Cct.Value = 3000;
        model.DistributionType.Value = 2;
        model.LuminaireColor.Value = "warm";
        model.LuminaireIdentification.Value = "Hall";
        model.AdditionalInfo.Value = "note";

        byte[] bytes = FormatFactory.CreateFormat(3).GetValueBytes(model);

        // "2312" splits into 23 and 12 (17 0C), 300 gives 01 2C, and 70000 fills the 3-byte field
        // as 01 11 70. Cri 80 gives 50 at byte 13, and Cct 3000 starts at byte 14.
        Assert.Equal(Convert.FromHexString("170C012C000C00DC00F0011170500BB802"), bytes.Take(17));
        Assert.Equal(Ascii("warm"), bytes.Skip(17).Take(4));
        Assert.Equal(Ascii("Hall"), bytes.Skip(41).Take(4));
        Assert.Equal(Ascii("note"), bytes.Skip(101).Take(4));
        AssertDecodesBack(3, bytes, model);
    }

    [Fact]
    public void Format200PutsTheServiceFieldsAt19And49AndTheTextAt81()
    {
        OemTraceabilityViewModel model = Model(200);
        model.Cct.Value = 3000;
        model.ServiceTag.Value = "SVC-1";
        model.LuminaireDesignation.Value = "Bay light";
        model.AdditionalInfo.Value = "note";

        byte[] bytes = FormatFactory.CreateFormat(200).GetValueBytes(model);

        // Format 200 keeps Cct at bytes 16 and 17, as format 1 does.
        Assert.Equal(new byte[] { 0x0B, 0xB8 }, bytes.Skip(16).Take(2));
        Assert.Equal(Ascii("SVC-1"), bytes.Skip(19).Take(5));
        Assert.Equal(Ascii("Bay light"), bytes.Skip(49).Take(9));
        Assert.Equal(Ascii("note"), bytes.Skip(81).Take(4));
        AssertDecodesBack(200, bytes, model);

        // Where the text has no room, it is neither written nor read.
        model.AdditionalInfo.Max = "0";
        // Once the text's maximum is "0", every byte from offset 81 on stays zero.
        Assert.All(FormatFactory.CreateFormat(200).GetValueBytes(model).Skip(81), b => Assert.Equal(0, b));
        model.AdditionalInfo.Value = "kept";
        // These bytes still hold "note" at offset 81, yet decoding leaves the model's text as it
        // was.
        FormatFactory.CreateFormat(200).SetValueFromBytes(bytes, model);
        Assert.Equal("kept", model.AdditionalInfo.Value);
    }
}
