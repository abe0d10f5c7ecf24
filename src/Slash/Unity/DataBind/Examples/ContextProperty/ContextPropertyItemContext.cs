using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Examples.ContextProperty;
using UnityEngine;

namespace Slash.Unity.DataBind.Examples.ContextProperty {
    /// <summary>
    ///   Context of a single collection item.
    /// </summary>
    public class ContextPropertyItemContext : Context
    {
        #region Fields

        /// <summary>
        ///   Text of the item.
        /// </summary>
        private readonly Property<string> textProperty = new Property<string>();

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
        /// Logs through the ToString override, for example "Printing selection: Text: Is".
        /// </summary>
        public void OnPrint()
        {
            UnityEngine.Debug.Log("Printing selection: " + this);
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Returns the text of this item.
        /// </summary>
        /// <returns>Text of this item.</returns>
        public override string ToString()
        {
            // A null Text prints as "Text: ".
            return string.Format("Text: {0}", this.Text);
        }

        #endregion
    }
}
