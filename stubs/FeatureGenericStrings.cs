// Stand-in for the unit and message strings of the tool's FeatureGenerics library.
namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string ViewModel_YYWW = "YYWW";
        public const string ViewModel_Watts = "W";
        public const string ViewModel_Volts = "V";
        public const string ViewModel_Percentage = "%";
        public const string ViewModel_Lumens = "lm";
        public const string ViewModel_Kelvin = "K";

        public const string DataHandler_Error_LoadedDataIsNotValid = "The loaded data of feature {0} is not valid.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The values of feature {0} could not be loaded.";
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid and is not saved.";

        public const string Validator_InvalidInputCharacter = "The input holds a character that is not allowed.";
        public const string Validator_IncorrectModelProvided = "The model provided is not a {0}.";
        public const string Validator_ViewModelTypeIncorrect = "The view model of feature {0} has the wrong type.";
    }
}
