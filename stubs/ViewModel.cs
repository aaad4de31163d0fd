// Stand-in for the view model part of the tool's FeatureGenerics library: the parameters a user
// edits and the feature view model that holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FeatureGenerics.ViewModel
{
    public enum ParameterStatus
    {
        Normal,
        Warning,
        Invalid,
        Valid
    }

    public abstract class Parameter
    {
        protected Parameter(string name, string text)
        {
            this.Name = name;
            this.Text = text;
        }

        public string Name { get; }

        public string Text { get; }

        public ParameterStatus Status { get; set; }

        public string StatusMessage { get; set; }

        public string Unit { get; set; }

        internal event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            this.ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        internal abstract void CopyFrom(Parameter source);

        internal abstract bool HasSameValue(Parameter other);
    }

    public class Parameter<T> : Parameter
    {
        private T value;

        public Parameter(string name, string text)
            : base(name, text)
        {
        }

        /// <summary>
        /// A new value runs UpdateBoundaries, then tells the view model of the change.
        /// </summary>
        public T Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                this.UpdateBoundaries?.Invoke();
                this.OnValueChanged();
            }
        }

        public T Min { get; set; }

        public T Max { get; set; }

        public Action UpdateBoundaries { get; set; }

        internal override void CopyFrom(Parameter source)
        {
            Parameter<T> other = (Parameter<T>)source;
            this.Value = other.Value;
            this.Min = other.Min;
            this.Max = other.Max;
            this.Status = other.Status;
            this.StatusMessage = other.StatusMessage;
        }

        internal override bool HasSameValue(Parameter other)
        {
            return EqualityComparer<T>.Default.Equals(this.value, ((Parameter<T>)other).Value);
        }
    }

    public abstract class FeatureViewModel
    {
        private int suspendedEvents;

        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            this.FeatureId = featureId;
            this.ReadableName = readableName;
            this.FeatureVersion = featureVersion;
            this.FeatureIdExtension = featureIdExtension;
        }

        public event EventHandler ViewModelChanged;

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public Dictionary<string, Parameter> Parameters { get; set; }

        public Action<FeatureViewModel> ValidateModelDelegate { get; set; }

        public Action<FeatureViewModel> CorrectModelDelegate { get; set; }

        public bool IsValid
        {
            get { return this.Parameters.Values.All(p => p.Status != ParameterStatus.Invalid); }
        }

        public void Validate()
        {
            this.ValidateModelDelegate?.Invoke(this);
        }

        public abstract object Clone();

        public abstract void InitializeParameterDictionary();

        /// <summary>
        /// Copies each parameter's value, limits and status from the model with the same keys.
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            foreach (KeyValuePair<string, Parameter> parameter in this.Parameters)
            {
                parameter.Value.CopyFrom(model.Parameters[parameter.Key]);
            }
        }

        public virtual bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return this.EqualsWithParams(other, compareEnable, compareConfiguration);
        }

        public virtual bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return this.Parameters.All(p => p.Value.HasSameValue(other.Parameters[p.Key]));
        }

        protected void SuspendEvents()
        {
            this.suspendedEvents++;
        }

        protected void ResumeEvents()
        {
            this.suspendedEvents--;
        }

        protected void InvokeViewModelChanged(bool asynchronous)
        {
            if (asynchronous)
            {
                Task.Run(() => this.ViewModelChanged?.Invoke(this, EventArgs.Empty));
                return;
            }
            this.ViewModelChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void SubscribeEvents()
        {
            foreach (Parameter parameter in this.Parameters.Values)
            {
                parameter.ValueChanged += this.OnParameterValueChanged;
            }
        }

        protected void UnsubscribeEvents()
        {
            foreach (Parameter parameter in this.Parameters.Values)
            {
                parameter.ValueChanged -= this.OnParameterValueChanged;
            }
        }

        private void OnParameterValueChanged(object sender, EventArgs e)
        {
            if (this.suspendedEvents == 0)
            {
                this.InvokeViewModelChanged(false);
            }
        }
    }
}
