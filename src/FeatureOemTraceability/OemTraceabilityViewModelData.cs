/*
 * Holds a feature's editable values as typed Parameter objects in the base Parameters dictionary,
 * and exposes each one through a property that casts its entry out by key. The public constructor
 * builds the dictionary, fills defaults and limits, points the validate and correct delegates at
 * OemTraceabilityValidator, and then hooks a handler onto the FormatIdentifier parameter. That
 * handler picks the AdditionalInfo maximum from the chosen format identifier and the feature
 * version, and for some formats also the Cct and NominalLightOutput maxima. Cloning goes through a
 * private constructor that rebuilds the dictionary and the handler before handing over to
 * base.Copy.
 */
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Utility.FeatureSet;

namespace FeatureOemTraceability
{
    /// <summary>
    /// Each parameter property casts a dictionary entry to a fixed Parameter&lt;T&gt;. An entry of
    /// another generic type therefore throws InvalidCastException at access, so a key's type here
    /// must match the type used in InitializeParameterDictionary.
    /// </summary>
    public class OemTraceabilityViewModelData : FeatureViewModel
    {
        #region Constants

        /// <summary>
        /// These values are kept as decimal text: one pair per version for versions 1 and 2, and
        /// four per version from version 3 on. The version 5 values repeat those of version 3, and
        /// the version 6 values repeat those of version 4.
        /// </summary>
        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_1 = "42";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_1 = "11";

        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_2 = "81";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_2 = "50";

        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_3 = "101";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_3 = "70";
        private const string ADDITIONAL_INFO_FORMAT_3_MAX_LENGTH_VERSION_3 = "0";
        private const string ADDITIONAL_INFO_FORMAT_200_MAX_LENGTH_VERSION_3 = "20";

        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_4 = "236";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_4 = "205";
        private const string ADDITIONAL_INFO_FORMAT_3_MAX_LENGTH_VERSION_4 = "135";
        private const string ADDITIONAL_INFO_FORMAT_200_MAX_LENGTH_VERSION_4 = "155";

        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_5 = "101";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_5 = "70";
        private const string ADDITIONAL_INFO_FORMAT_3_MAX_LENGTH_VERSION_5 = "0";
        private const string ADDITIONAL_INFO_FORMAT_200_MAX_LENGTH_VERSION_5 = "20";

        private const string ADDITIONAL_INFO_FORMAT_0_MAX_LENGTH_VERSION_6 = "236";
        private const string ADDITIONAL_INFO_FORMAT_1_MAX_LENGTH_VERSION_6 = "205";
        private const string ADDITIONAL_INFO_FORMAT_3_MAX_LENGTH_VERSION_6 = "135";
        private const string ADDITIONAL_INFO_FORMAT_200_MAX_LENGTH_VERSION_6 = "155";

        private const int CCT_DEFAULT_MAX_VALUE = 10000;
        private const int CCT_FORMAT_3_MAX_VALUE = 17000;

        private const int NOMINAL_LIGHT_OUTPUT_DEFAULT_MAX_VALUE = 65535;
        private const int NOMINAL_LIGHT_OUTPUT_FORMAT_3_VALUE = 16777215;

        /// <summary>
        /// UpdateFormatIdentifierBoundaries compares FormatIdentifier.Value with this first, so it
        /// decides the first branch of that chain.
        /// </summary>
        private const ushort DEFAULT_FORMAT_IDENTIFIER = 0;

        private const string DEFAULT_DATE_MANUFACTURE = "0000";

        #endregion        

        /// <summary>
        /// The order of the calls matters. The dictionary must exist before SetDefaultBoundaries
        /// casts entries out of it, and the handler can only be attached to the FormatIdentifier
        /// parameter object once that object has been created.
        /// </summary>
        public OemTraceabilityViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {

            // Must run first, because every line of SetDefaultBoundaries indexes the dictionary
            // built here and throws if a key is absent.
            this.InitializeParameterDictionary();
            // This also fills SupportedContentFormat, which the FormatIdentifier setter and the
            // FormatIdentifier Max and Min depend on. Until it runs, SupportedContentFormat is
            // null.
            this.SetDefaultBoundaries();

            // Both constructors set the same pair of delegates, so a clone validates and corrects
            // in the same way as its source.
            this.ValidateModelDelegate = OemTraceabilityValidator.Submit;
            this.CorrectModelDelegate = OemTraceabilityValidator.PrepareModel;

            // This is attached last, on the parameter object created by
            // InitializeParameterDictionary a few lines above.
            this.AttachFormatIdentifierBoundaryUpdate();
        }

        /// <summary>
        /// SetDefaultBoundaries is not called here. The new parameter objects start with only what
        /// the dictionary initializer gives them, and bringing the source's parameter state across
        /// is left to base.Copy(model) at the end.
        /// </summary>
        private OemTraceabilityViewModelData(OemTraceabilityViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            this.ValidateModelDelegate = OemTraceabilityValidator.Submit;
            this.CorrectModelDelegate = OemTraceabilityValidator.PrepareModel;

            // This assigns the same Dictionary instance, so the clone and its source share one
            // SupportedContentFormat, and an entry added through either is seen by both.
            this.SupportedContentFormat = model.SupportedContentFormat;
            this.AdditionalInfoLength = model.AdditionalInfoLength;
            this.HasUseDeviceUid = model.HasUseDeviceUid;

            // A fresh dictionary of new Parameter objects is built and the handler is attached to
            // its FormatIdentifier. Only then is base.Copy(model) called, with these objects in
            // place.
            this.InitializeParameterDictionary();
            this.AttachFormatIdentifierBoundaryUpdate();
            // base.Copy is called instead of this.Copy. The override would repeat the three
            // assignments above and also call InvokeViewModelChanged.
            base.Copy(model);
        }
        #region Properties

        /// <summary>
        /// Its keys are the format identifiers the FormatIdentifier setter accepts.
        /// SetDefaultBoundaries also derives FormatIdentifier's Max and Min from the largest and
        /// smallest key, so replacing this dictionary later does not move those limits.
        /// </summary>
        public Dictionary<ushort, string> SupportedContentFormat { get; set; }

        /// <summary>
        /// SetDefaultBoundaries parses this with the current culture from fj(17006), the same
        /// lookup entry that gives AdditionalInfo its default Max. Copy and the copy constructor
        /// take it over unchanged.
        /// </summary>
        public int AdditionalInfoLength { get; set; }

        /// <summary>
        /// EqualsViewModelFromDevice compares this before any parameter. Two models with equal
        /// parameters but different values here take its early return.
        /// </summary>
        public bool HasUseDeviceUid { get; set; }

        #region OTAC Parameters

        public Parameter<string> Gtin
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.OemGtin];
            }
        }
        public Parameter<string> IdentificationNumber
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.OemIdentificationNumber];
            }
        }
        /// <summary>
        /// This is the only parameter property with a setter. It never replaces the stored
        /// parameter object; it writes only the Value of the object already in the dictionary,
        /// using value.Value as the requested identifier.
        /// </summary>
        public Parameter<ushort> FormatIdentifier
        {
            get
            {
                return (Parameter<ushort>)this.Parameters[FeatureSet.OemTraceability.FormatIdentifier];
            }
            set
            {
                Parameter<ushort> formatIdentifier = (Parameter<ushort>)this.Parameters[FeatureSet.OemTraceability.FormatIdentifier];
                // An identifier that is not a key of SupportedContentFormat is replaced by the key
                // equal to (ushort)NumericConstants.fm(2). First throws InvalidOperationException
                // if no key matches, and a null value throws when value.Value is read. With the
                // default single-key dictionary, every assignment ends at that one key.
                ushort newValue = !this.SupportedContentFormat.ContainsKey(value.Value) ? this.SupportedContentFormat.Keys.First(f => f.Equals((ushort)NumericConstants.fm(2))) : value.Value;
                // Writing Value on the existing object keeps the UpdateBoundaries handler that
                // AttachFormatIdentifierBoundaryUpdate set on it.
                formatIdentifier.Value = newValue;
            }
        }
        public Parameter<string> AdditionalInfo
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.AdditionalInfo];
            }
        }
        public Parameter<string> LuminaireColor
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireColor];
            }
        }
        public Parameter<bool> UseDeviceUid
        {
            get
            {
                return (Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.UseDeviceUid];
            }
        }

        #endregion
        #region LUIA Parameters

        /// <summary>
        /// Its unit is ViewModel_YYWW. SetDefaultBoundaries gives it a default Value from fj(16997)
        /// and sets both Max and Min from the single entry fj(16992).
        /// </summary>
        public Parameter<string> LuminaireDateOfManufacture
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDateOfManufacture];
            }
        }

        public Parameter<string> LuminaireManufacturerName
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireManufacturerName];
            }
        }

        public Parameter<string> LuminaireStyle
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireStyle];
            }
        }
        public Parameter<int> NominalInputPower
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalInputPower];
            }
        }

        public Parameter<int> MinAcMainsVoltage
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MinAcMainsVoltage];
            }
        }

        public Parameter<int> MaxAcMainsVoltage
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MaxAcMainsVoltage];
            }
        }

        public Parameter<int> PowerMinDimLevel
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.PowerMinDimLevel];
            }
        }
        public Parameter<int> InputPowerAtNominalInputPower
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtNominalInputPower];
            }
        }

        public Parameter<int> InputPowerAtPhysicalMinLevel
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel];
            }
        }

        public Parameter<int> DaliDimLevelPfZeroDotNine
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine];
            }
        }
        public Parameter<int> DaliDimLevelPfZeroDotEight
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight];
            }
        }
        public Parameter<int> DaliDimLevelPfZeroDotSeven
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven];
            }
        }

        public Parameter<int> LuminaireLightSource
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireLightSource];
            }
        }

        public Parameter<int> LuminaireColorCode
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireColorCode];
            }
        }
        /// <summary>
        /// Its Max is changed by the format handlers. UpdateBoundariesForThirdFormat raises it to
        /// NumericConstants.fm(48), and the second and fourth format handlers set it back to
        /// fm(41), the value SetDefaultBoundaries starts with.
        /// </summary>
        public Parameter<int> NominalLightOutput
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalLightOutput];
            }
        }
        /// <summary>
        /// Its Max follows the same pattern as NominalLightOutput. It is fm(46) by default and
        /// after the second or fourth format, and fm(47) after the third.
        /// </summary>
        public Parameter<int> Cct
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cct];
            }
        }
        public Parameter<int> Cri
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cri];
            }
        }
        public Parameter<int> DistributionType
        {
            get
            {
                return (Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DistributionType];
            }
        }
        public Parameter<bool> IndependentOccupancySensorPresent
        {
            get
            {
                return (Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.IndependentOccupancySensorPresent];
            }
        }
        public Parameter<bool> LsiDevicePresent
        {
            get
            {
                return (Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.LsiDevicePresent];
            }
        }

        public Parameter<string> ServiceTag
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.ServiceTag];
            }
        }
        public Parameter<string> LuminaireDesignation
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDesignation];
            }
        }
        public Parameter<string> LuminaireIdentification
        {
            get
            {
                return (Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireIdentification];
            }
        }

        #endregion

        #endregion

        #region Methods

        #region FeatureViewModel Methods

        /// <summary>
        /// Creates a shallow copy.
        /// </summary>
        public override object Clone()
        {
            // Going through the private constructor gives the result its own parameter dictionary
            // and its own FormatIdentifier handler. Its SupportedContentFormat is the same
            // instance as this model's.
            return new OemTraceabilityViewModelData(this);
        }

        /// <summary>
        /// Copy Method.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            // The as cast yields null both for a null argument and for a FeatureViewModel of
            // another type, and both cases end in the ArgumentException below. In that case
            // nothing on this instance has changed yet.
            OemTraceabilityViewModelData otacModel = model as OemTraceabilityViewModelData;

            if (otacModel == null)
            {
                throw new ArgumentException(ScriptIdLookup.fj(17324));
            }
            // This takes the other model's dictionary instance rather than copying its entries, so
            // the two models share it afterwards.
            this.SupportedContentFormat = otacModel.SupportedContentFormat;

            this.AdditionalInfoLength = otacModel.AdditionalInfoLength;
            this.HasUseDeviceUid = otacModel.HasUseDeviceUid;

            // The model's own three properties are set before base.Copy runs, so they are already
            // in place while the base copies.
            base.Copy(model);
            // This is called once, after base.Copy, so whatever it signals comes after every field
            // of this model has been copied. Its argument is computed from NumericConstants.fm(2).
            base.InvokeViewModelChanged(NumericConstants.fm(2) != 0);
        }

        /// <summary>
        /// Compares two Oem and datastore data with their configuration enabled
        /// </summary>
        /// <param name="other">FeatureViewModel to compare</param>
        /// <param name="compareEnable">Check enable property</param>
        /// <param name="compareConfiguration">Check configuration property</param>
        ///<returns>True if equals, otherwise false</returns>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            // A null argument or a model of another type returns the same expression as a
            // differing HasUseDeviceUid below.
            OemTraceabilityViewModelData otpModel = other as OemTraceabilityViewModelData;
            if (otpModel == null)
            {
                return NumericConstants.fm(2) != 0;
            }
            // This is checked before the parameter comparison, so a mismatch here skips
            // EqualsWithParams entirely.
            if (this.HasUseDeviceUid != otpModel.HasUseDeviceUid)
            {
                return NumericConstants.fm(2) != 0;
            }
            // compareEnable and compareConfiguration pass through unchanged.
            // SupportedContentFormat and AdditionalInfoLength take no part in this comparison.
            return base.EqualsWithParams(otpModel, compareEnable, compareConfiguration);
        }

        /// <summary>
        /// Initialize the parameters with its default constructor.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            // The same FeatureSet.OemTraceability constant serves as each entry's key and as its
            // parameter's first constructor argument. A repeated key makes the collection
            // initializer throw ArgumentException. Besides Unit, no limits or values are set here;
            // those come from SetDefaultBoundaries or base.Copy. A new entry also needs a property
            // with the matching Parameter<T> cast.
            Dictionary<string, Parameter> parametersDictionary = new Dictionary<string, Parameter>()
            {
                {FeatureSet.OemTraceability.OemGtin, new Parameter<string>(FeatureSet.OemTraceability.OemGtin, Strings.TraceabilityContentLabelText)},
                {FeatureSet.OemTraceability.UseDeviceUid, new Parameter<bool>(FeatureSet.OemTraceability.UseDeviceUid, Strings.TraceabilityContentLabelText)},

                {FeatureSet.OemTraceability.LuminaireDateOfManufacture, new Parameter<string>(
                    FeatureSet.OemTraceability.LuminaireDateOfManufacture, string.Empty)
                                            { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_YYWW}
                },
                {FeatureSet.OemTraceability.LuminaireManufacturerName, new Parameter<string>(FeatureSet.OemTraceability.LuminaireManufacturerName, string.Empty)},
                {FeatureSet.OemTraceability.LuminaireStyle, new Parameter<string>(FeatureSet.OemTraceability.LuminaireStyle, string.Empty)},                
                {FeatureSet.OemTraceability.OemIdentificationNumber, new Parameter<string>(FeatureSet.OemTraceability.OemIdentificationNumber, Strings.TraceabilityLabelText)},
                {FeatureSet.OemTraceability.FormatIdentifier, new Parameter<ushort>(FeatureSet.OemTraceability.FormatIdentifier, Strings.ContentFormatIdentifierLabelVersion3)},
                {FeatureSet.OemTraceability.AdditionalInfo, new Parameter<string>(FeatureSet.OemTraceability.AdditionalInfo, Strings.ContentFormatIdentifierLabelVersion200)},
                {FeatureSet.OemTraceability.LuminaireColor, new Parameter<string>(FeatureSet.OemTraceability.LuminaireColor, Strings.TraceabilityUidLabelText)},

                {FeatureSet.OemTraceability.NominalInputPower, new Parameter<int>(FeatureSet.OemTraceability.NominalInputPower, string.Empty)
                                                               { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Watts
                                                               }},

                {FeatureSet.OemTraceability.MinAcMainsVoltage, new Parameter<int>(FeatureSet.OemTraceability.MinAcMainsVoltage, string.Empty)
                                                               {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Volts
                                                               }},

                {FeatureSet.OemTraceability.MaxAcMainsVoltage, new Parameter<int>(FeatureSet.OemTraceability.MaxAcMainsVoltage, string.Empty)
                                                               { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Volts}},

                {FeatureSet.OemTraceability.PowerMinDimLevel, new Parameter<int>(FeatureSet.OemTraceability.PowerMinDimLevel, string.Empty)
                                                               { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Watts}},

                {FeatureSet.OemTraceability.InputPowerAtNominalInputPower, new Parameter<int>(FeatureSet.OemTraceability.InputPowerAtNominalInputPower, string.Empty)
                                                               { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage}},

                {FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel, new Parameter<int>(FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel, string.Empty)
                                                               { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage}},

                {FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine, new Parameter<int>(FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine, string.Empty)},
                {FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight, new Parameter<int>(FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight, string.Empty)},
                {FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven, new Parameter<int>(FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven, string.Empty)},
                {FeatureSet.OemTraceability.LuminaireLightSource, new Parameter<int>(FeatureSet.OemTraceability.LuminaireLightSource, string.Empty)},
                {FeatureSet.OemTraceability.LuminaireColorCode, new Parameter<int>(FeatureSet.OemTraceability.LuminaireColorCode, Strings.TraceabilityUidLabelText)},

                {FeatureSet.OemTraceability.NominalLightOutput, new Parameter<int>(FeatureSet.OemTraceability.NominalLightOutput, string.Empty) {
                                                                 Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Lumens }},

                {FeatureSet.OemTraceability.Cct, new Parameter<int>(FeatureSet.OemTraceability.Cct, string.Empty) {
                                                                Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Kelvin }},
                {FeatureSet.OemTraceability.Cri, new Parameter<int>(FeatureSet.OemTraceability.Cri, string.Empty) },
                {FeatureSet.OemTraceability.DistributionType, new Parameter<int>(FeatureSet.OemTraceability.DistributionType, string.Empty) },
                {FeatureSet.OemTraceability.IndependentOccupancySensorPresent, new Parameter<bool>(FeatureSet.OemTraceability.IndependentOccupancySensorPresent, string.Empty) },
                {FeatureSet.OemTraceability.LsiDevicePresent, new Parameter<bool>(FeatureSet.OemTraceability.LsiDevicePresent, string.Empty) },

                {FeatureSet.OemTraceability.ServiceTag, new Parameter<string>(FeatureSet.OemTraceability.ServiceTag, string.Empty) },
                {FeatureSet.OemTraceability.LuminaireDesignation, new Parameter<string>(FeatureSet.OemTraceability.LuminaireDesignation, string.Empty) },
                {FeatureSet.OemTraceability.LuminaireIdentification, new Parameter<string>(FeatureSet.OemTraceability.LuminaireIdentification, string.Empty) }
            };

            // Replaces the dictionary instead of adding to it. Any handler set on the old
            // FormatIdentifier parameter is dropped, so AttachFormatIdentifierBoundaryUpdate
            // must be called again after this.
            base.Parameters = parametersDictionary;
        }        

        /// <summary>
        /// This is called only from the public constructor, after InitializeParameterDictionary.
        /// Every int parameter gets its Value equal to its Min, so a fresh model starts at each
        /// lower limit. String parameters take Max and Min from lookup entries, and most share
        /// fj(17013) as Min. OemGtin and LuminaireDateOfManufacture get non-empty default values,
        /// and the other strings start empty. IndependentOccupancySensorPresent and
        /// LsiDevicePresent get only a Value. Cct and NominalLightOutput start at fm(46) and
        /// fm(41), the limits the second and fourth format handlers restore.
        /// </summary>
        private void SetDefaultBoundaries()
        {
            // EqualsViewModelFromDevice and both copy paths read this flag, and a fresh model
            // starts with it set from NumericConstants.fm(2).
            this.HasUseDeviceUid = NumericConstants.fm(2) != 0;

            // Only one entry is created, so FormatIdentifier's Max and Min further down both come
            // out as the same key (ushort)NumericConstants.fm(2). The same holds for its initial
            // Value.
            this.SupportedContentFormat = new Dictionary<ushort, string> { { (ushort)NumericConstants.fm(2), ScriptIdLookup.fj(16920) } };
            // int.Parse throws FormatException if fj(17006) is not an integer in the current
            // culture. The same entry is later used as AdditionalInfo's default Max.
            AdditionalInfoLength = int.Parse(ScriptIdLookup.fj(17006), System.Globalization.CultureInfo.CurrentCulture);

            ((Parameter<String>)this.Parameters[FeatureSet.OemTraceability.OemGtin]).Max = ScriptIdLookup.fj(16900);
            ((Parameter<String>)this.Parameters[FeatureSet.OemTraceability.OemGtin]).Min = ScriptIdLookup.fj(16897);
            ((Parameter<String>)this.Parameters[FeatureSet.OemTraceability.OemGtin]).Value = ScriptIdLookup.fj(16958);

            ((Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.UseDeviceUid]).Min = !NumericConstants.fm(2).Equals(0);
            ((Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.UseDeviceUid]).Max = !NumericConstants.fm(3).Equals(0);
            ((Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.UseDeviceUid]).Value = !NumericConstants.fm(2).Equals(0);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDateOfManufacture]).Value = ScriptIdLookup.fj(16997);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDateOfManufacture]).Max = ScriptIdLookup.fj(16992);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDateOfManufacture]).Min = ScriptIdLookup.fj(16992);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireManufacturerName]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireManufacturerName]).Max = ScriptIdLookup.fj(17015);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireManufacturerName]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireStyle]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireStyle]).Max = ScriptIdLookup.fj(17011);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireStyle]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.OemIdentificationNumber]).Max = ScriptIdLookup.fj(17000);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.OemIdentificationNumber]).Min = ScriptIdLookup.fj(17013);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.OemIdentificationNumber]).Value = string.Empty;

            ((Parameter<ushort>)this.Parameters[FeatureSet.OemTraceability.FormatIdentifier]).Max = this.SupportedContentFormat.Keys.Max();
            ((Parameter<ushort>)this.Parameters[FeatureSet.OemTraceability.FormatIdentifier]).Min = this.SupportedContentFormat.Keys.Min();
            ((Parameter<ushort>)this.Parameters[FeatureSet.OemTraceability.FormatIdentifier]).Value = this.SupportedContentFormat.Keys.Min();

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.AdditionalInfo]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.AdditionalInfo]).Max = ScriptIdLookup.fj(17006);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.AdditionalInfo]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireColor]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireColor]).Max = ScriptIdLookup.fj(17003);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireColor]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.ServiceTag]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.ServiceTag]).Max = ScriptIdLookup.fj(16926);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.ServiceTag]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDesignation]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDesignation]).Max = ScriptIdLookup.fj(17009);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireDesignation]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalInputPower]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalInputPower]).Max = NumericConstants.fm(41);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalInputPower]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MinAcMainsVoltage]).Value = NumericConstants.fm(42);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MinAcMainsVoltage]).Max = NumericConstants.fm(43);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MinAcMainsVoltage]).Min = NumericConstants.fm(42);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MaxAcMainsVoltage]).Value = NumericConstants.fm(42);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MaxAcMainsVoltage]).Max = NumericConstants.fm(43);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.MaxAcMainsVoltage]).Min = NumericConstants.fm(42);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.PowerMinDimLevel]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.PowerMinDimLevel]).Max = NumericConstants.fm(41);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.PowerMinDimLevel]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtNominalInputPower]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtNominalInputPower]).Max = NumericConstants.fm(44);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtNominalInputPower]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel]).Max = NumericConstants.fm(44);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.InputPowerAtPhysicalMinLevel]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine]).Max = NumericConstants.fm(45);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotNine]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight]).Max = NumericConstants.fm(45);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotEight]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven]).Max = NumericConstants.fm(45);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DaliDimLevelPfZeroDotSeven]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireLightSource]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireLightSource]).Max = NumericConstants.fm(5);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireLightSource]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireColorCode]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireColorCode]).Max = NumericConstants.fm(5);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.LuminaireColorCode]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalLightOutput]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalLightOutput]).Max = NumericConstants.fm(41);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.NominalLightOutput]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cct]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cct]).Max = NumericConstants.fm(46);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cct]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cri]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cri]).Max = NumericConstants.fm(44);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.Cri]).Min = NumericConstants.fm(2);

            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DistributionType]).Value = NumericConstants.fm(2);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DistributionType]).Max = NumericConstants.fm(45);
            ((Parameter<int>)this.Parameters[FeatureSet.OemTraceability.DistributionType]).Min = NumericConstants.fm(2);

            ((Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.IndependentOccupancySensorPresent]).Value = !NumericConstants.fm(2).Equals(0);

            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireIdentification]).Value = string.Empty;
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireIdentification]).Max = ScriptIdLookup.fj(16923);
            ((Parameter<string>)this.Parameters[FeatureSet.OemTraceability.LuminaireIdentification]).Min = ScriptIdLookup.fj(17013);

            ((Parameter<bool>)this.Parameters[FeatureSet.OemTraceability.LsiDevicePresent]).Value = !NumericConstants.fm(2).Equals(0);
        }
        #endregion

        #region Parameter Event Handlers

        /// <summary>
        /// Assigning with = replaces any delegate already on UpdateBoundaries rather than adding to
        /// it, so calling this twice leaves a single handler.
        /// </summary>
        private void AttachFormatIdentifierBoundaryUpdate()
        {
            this.FormatIdentifier.UpdateBoundaries = UpdateFormatIdentifierBoundaries;
        }

        /// <summary>
        /// Updates the AdditionalInfo boundaries with respect to the selected content format.
        /// </summary>
        private void UpdateFormatIdentifierBoundaries()
        {
            // Every Max write below, to AdditionalInfo, Cct or NominalLightOutput, happens between
            // the paired SuspendEvents and ResumeEvents calls.
            base.SuspendEvents();
            // The comparisons run in order, 0, fm(3), fm(5), fm(35), and the first match wins.
            // Only the second, third and fourth format branches touch Cct and NominalLightOutput.
            if (this.FormatIdentifier.Value == DEFAULT_FORMAT_IDENTIFIER)
            {
                UpdateBoundariesForDefaultFormat();
            }
            else if (this.FormatIdentifier.Value == NumericConstants.fm(3))
            {
                UpdateBoundariesForSecondFormat();
            }
            else if (this.FormatIdentifier.Value == NumericConstants.fm(5))
            {
                UpdateBoundariesForThirdFormat();
            }
            else if (this.FormatIdentifier.Value == NumericConstants.fm(35))
            {
                UpdateBoundariesForFourthFormat();
            }
            else
            {
                // Any other identifier sets AdditionalInfo's Max to fj(17013), the entry most
                // string parameters use as Min. In this case the Cct and NominalLightOutput limits
                // keep whatever they had.
                this.AdditionalInfo.Max = ScriptIdLookup.fj(17013);
            }
            base.ResumeEvents();
        }
        #endregion
        #region Map UI Min/Max support methods

        /// <summary>
        /// This chooses only the AdditionalInfo maximum and leaves Cct and NominalLightOutput
        /// untouched. After switching from the third format, those two therefore keep the raised
        /// limits.
        /// </summary>
        private void UpdateBoundariesForDefaultFormat()
        {
            // The offset is measured from NumericConstants.fm(3). For example, a FeatureVersion
            // two above fm(3) gives offset 2 and selects fj(16940). Versions below fm(3) give a
            // negative offset and fall to default.
            switch (base.FeatureVersion - NumericConstants.fm(3))
            {
                // Offset 0 uses fj(17006), the same entry SetDefaultBoundaries gives
                // AdditionalInfo as its starting Max.
                case 0:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17006);
                    break;
                case 1:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16943);
                    break;
                case 2:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16940);
                    break;
                case 3:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16936);
                    break;
                // Offsets 2 and 4 share fj(16940).
                case 4:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16940);
                    break;
                // Offset 3, negative offsets and offsets above 4 all end at fj(16936).
                default:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16936);
                    break;
            }
        }

        /// <summary>
        /// This uses the same version offset from fm(3) as the default format. Offsets 2 and 4
        /// share fj(17118), and offset 3 and default share fj(17115).
        /// </summary>
        private void UpdateBoundariesForSecondFormat()
        {
            switch (base.FeatureVersion - NumericConstants.fm(3))
            {
                case 0:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16932);
                    break;
                case 1:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(16929);
                    break;
                case 2:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17118);
                    break;
                case 3:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17115);
                    break;
                case 4:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17118);
                    break;
                default:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17115);
                    break;
            }

            // Sets the two limits back to the values SetDefaultBoundaries starts with, which
            // undoes a previous switch to the third format.
            Cct.Max = NumericConstants.fm(46);
            NominalLightOutput.Max = NumericConstants.fm(41);
        }

        /// <summary>
        /// Unlike the first two formats, the offset here is measured from NumericConstants.fm(5).
        /// Offsets 0 and 2 pick fj(17013), while offset 1 and every other offset pick fj(17111).
        /// </summary>
        private void UpdateBoundariesForThirdFormat()
        {
            // For example, a FeatureVersion one above fm(5) gives offset 1 and selects fj(17111).
            // A version below fm(5) falls to default and selects the same entry.
            switch (base.FeatureVersion - NumericConstants.fm(5))
            {
                case 0:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17013);
                    break;
                case 1:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17111);
                    break;
                case 2:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17013);
                    break;
                default:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17111);
                    break;
            }

            // Only this format raises the two limits, to fm(47) and fm(48). The raised limits stay
            // until the second or fourth format handler runs.
            Cct.Max = NumericConstants.fm(47);
            NominalLightOutput.Max = NumericConstants.fm(48);
        }

        /// <summary>
        /// Besides the text length, this puts back the Cct and NominalLightOutput limits that the
        /// third format raises, because this format stores both in the same two-byte fields as the
        /// second.
        /// </summary>
        private void UpdateBoundariesForFourthFormat()
        {
            // The offset is also measured from fm(5). Offsets 0 and 2 pick fj(17107), and offsets
            // 1 and 3 pick fj(17104).
            switch (base.FeatureVersion - NumericConstants.fm(5))
            {
                case 0:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17107);
                    break;
                case 1:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17104);
                    break;
                case 2:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17107);
                    break;
                case 3:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17104);
                    break;
                // Negative offsets and offsets above 3 end at fj(17013), the same entry the
                // handler's final else branch uses.
                default:
                    this.AdditionalInfo.Max = ScriptIdLookup.fj(17013);
                    break;
            }

            // These are the same values written by UpdateBoundariesForSecondFormat and
            // SetDefaultBoundaries.
            Cct.Max = NumericConstants.fm(46);
            NominalLightOutput.Max = NumericConstants.fm(41);
        }

        #endregion
        #endregion
    }
}
