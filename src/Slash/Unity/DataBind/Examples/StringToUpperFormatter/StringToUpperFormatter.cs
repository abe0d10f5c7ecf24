namespace Slash.Unity.DataBind.Examples.StringToUpperFormatter
{
    using Slash.Unity.DataBind.Core.Presentation;

    /// <summary>
    ///   Formatter converting the argument string to upper case letters.
    /// </summary>
    public class StringToUpperFormatter : DataProvider
    {
        #region Fields

        /// <summary>
        ///   Argument of the formatter, containing the string to be formatted.
        /// </summary>
        public DataBinding Argument;

        #endregion

        #region Public Properties

        public override object Value
        {
            get
            {
                var text = this.Argument.GetValue<string>();
                // A null or empty argument yields an empty string. ToUpper uses the current
                // culture.
                return string.IsNullOrEmpty(text) ? string.Empty : text.ToUpper();
            }
        }

        #endregion

        #region Methods

        protected void Awake()
        {
            // Registers the argument binding with this provider so that its changes are tracked.
            this.AddBinding(this.Argument);
        }

        /// <summary>
        ///   Updates the attribute's value with the uppercase text.
        /// </summary>
        protected override void UpdateValue()
        {
            // Recomputes Value and passes it on to listeners.
            this.OnValueChanged(this.Value);
        }

        #endregion
    }
}
