namespace Slash.Unity.DataBind.Examples.LabelSetter
{
    using Slash.Unity.DataBind.Core.Data;

    /// <summary>
    ///   Context of the label setter example scene.
    /// </summary>
    public class LabelSetterContext : Context
    {
        #region Fields

        /// <summary>
        ///   Text of the label.
        /// </summary>
        private readonly Property<string> textProperty = new Property<string>();

        #endregion

        #region Constructors and Destructors

        public LabelSetterContext()
        {
            // Starts non-empty, which OnChangeText relies on.
            this.Text = "Data Bind for Unity";
        }

        #endregion

        #region Public Properties

        public string Text
        {
            get
            {
                return this.textProperty.Value;
            }

            set
            {
                this.textProperty.Value = value;
            }
        }

        #endregion

        #region Public Methods and Operators
        
        /// <summary>
        ///   Method for changing the text.
        /// </summary>
        public void OnChangeText()
        {
            // Moves the first character to the end, so "Data" becomes "ataD". Text must have at
            // least one character, because Substring(1) throws on an empty string.
            this.Text = this.Text.Substring(1) + this.Text.Substring(0, 1);
        }

        #endregion
    }
}
