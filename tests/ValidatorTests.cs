/*
 * Exercises the model's correct and validate delegates and the checks of each content format. Most
 * cases use a version 6 model; versions 1 and 4 appear where their narrower format set or missing
 * option matters. Each case sets the format first, then field values, then calls Validate or
 * CorrectModelDelegate and reads each parameter's Status, StatusMessage or corrected Value.
 */
using System;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using Xunit;

/// <summary>
/// The branches of the correct and validate delegates and of the checker of each format.
/// </summary>
public class ValidatorTests
{
    /// <summary>
    /// Format 1 accepts 2300 while format 3 warns on it. Under format 3, 3112 is accepted, while
    /// 3212, a three-character value and a non-digit each warn. A warning carries the no-format
    /// label message, and a normal status has an empty message.
    /// </summary>
    [Theory]
    [InlineData((ushort)1, "2300", ParameterStatus.Normal)]
    [InlineData((ushort)3, "2300", ParameterStatus.Warning)]
    [InlineData((ushort)3, "3112", ParameterStatus.Normal)]
    [InlineData((ushort)3, "3212", ParameterStatus.Warning)]
    [InlineData((ushort)3, "231", ParameterStatus.Warning)]
    [InlineData((ushort)3, "2x12", ParameterStatus.Warning)]
    public void TheDateOfManufactureIsCheckedForItsFormat(ushort format, string date, ParameterStatus status)
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.FormatIdentifier.Value = format;
        model.LuminaireDateOfManufacture.Value = date;

        model.Validate();

        Assert.Equal(status, model.LuminaireDateOfManufacture.Status);
        Assert.Equal(status == ParameterStatus.Normal ? string.Empty : Strings.ContentFormatIdentifierLabelNoFormat, model.LuminaireDateOfManufacture.StatusMessage);
    }

    [Fact]
    public void EachFormatChecksTheCharactersOfItsTextFields()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.FormatIdentifier.Value = 200;
        // A plus-minus sign in the service tag under format 200 and an accented letter in the date
        // under format 1 both give the generic invalid-character message.
        model.ServiceTag.Value = "SVC\u00b11";
        model.Validate();
        Assert.Equal(ParameterStatus.Warning, model.ServiceTag.Status);
        Assert.Equal(FeatureGenericStrings.Validator_InvalidInputCharacter, model.ServiceTag.StatusMessage);

        model.FormatIdentifier.Value = 1;
        model.LuminaireDateOfManufacture.Value = "\u00e912";
        model.Validate();
        Assert.Equal(FeatureGenericStrings.Validator_InvalidInputCharacter, model.LuminaireDateOfManufacture.StatusMessage);
    }

    [Fact]
    public void TheGeneralCheckWarnsOnTheGtinLengthAndTheIdentificationNumber()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.Gtin.Value = "4012345678901";
        model.IdentificationNumber.Value = "12a";
        model.Validate();
        // The 13-digit GTIN warns because correction pads to at least 16 digits, as
        // "0004012345678901" shows, so 13 is short. The non-digit identification number also
        // warns.
        Assert.Equal(ParameterStatus.Warning, model.Gtin.Status);
        Assert.Equal(ParameterStatus.Warning, model.IdentificationNumber.Status);

        model.Gtin.Value = new string('0', int.Parse(model.Gtin.Max) - 1);
        model.IdentificationNumber.Value = "00042";
        model.Validate();
        Assert.Equal(ParameterStatus.Normal, model.Gtin.Status);
        // Validate strips leading zeros, so "00042" becomes "42" with a normal status.
        Assert.Equal("42", model.IdentificationNumber.Value);
        Assert.Equal(ParameterStatus.Normal, model.IdentificationNumber.Status);

        model.UseDeviceUid.Value = true;
        model.IdentificationNumber.Value = "12a";
        model.Validate();
        // With UseDeviceUid set, the identification number is not checked, so "12a" stays normal.
        Assert.Equal(ParameterStatus.Normal, model.IdentificationNumber.Status);
    }

    [Fact]
    public void AnUnsupportedFormatFallsBackToTheLowest()
    {
        OemTraceabilityViewModel model = new ToolSession(1).Model;
        model.FormatIdentifier.Value = 1;

        // Version 1 supports only formats 0 and 1, so a new parameter holding 200 falls back to 0,
        // and Validate does the same to 200 set afterward.
        model.FormatIdentifier = new Parameter<ushort>(Utility.FeatureSet.OemTraceability.FormatIdentifier, string.Empty) { Value = 200 };
        Assert.Equal(0, model.FormatIdentifier.Value);

        model.FormatIdentifier.Value = 200;
        model.Validate();
        Assert.Equal(0, model.FormatIdentifier.Value);
    }

    [Fact]
    public void CorrectingReplacesATooLongGtinAndClearsABadIdentificationNumber()
    {
        OemTraceabilityViewModel model = new ToolSession(4).Model;
        model.Gtin.Value = new string('1', int.Parse(model.Gtin.Max));
        model.IdentificationNumber.Value = "12a";

        model.CorrectModelDelegate(model);

        // A GTIN of Max ones is too long, and correction replaces it with thirteen nines rather
        // than cutting it. "12a" is cleared here even without UseDeviceUid.
        Assert.Equal("9999999999999", model.Gtin.Value);
        Assert.Equal(string.Empty, model.IdentificationNumber.Value);
    }

    [Fact]
    public void AnInvalidModelIsNeitherCorrectedNorValidated()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.Gtin.Value = "1";
        model.Cct.Status = ParameterStatus.Invalid;

        model.CorrectModelDelegate(model);
        model.Validate();

        // One Invalid parameter makes both delegates leave the model alone, so the one-digit GTIN
        // is neither padded nor warned about.
        Assert.Equal("1", model.Gtin.Value);
        Assert.Equal(ParameterStatus.Normal, model.Gtin.Status);
        Assert.Throws<ArgumentException>(() => model.ValidateModelDelegate(new OtherViewModel()));
    }
}
