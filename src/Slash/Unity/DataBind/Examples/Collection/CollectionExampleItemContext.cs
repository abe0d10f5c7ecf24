namespace Slash.Unity.DataBind.Examples.Collection
{
    using Slash.Unity.DataBind.Core.Data;

    /// <summary>
    ///   Context of a single collection item.
    /// </summary>
    public class CollectionExampleItemContext : Context
    {
        #region Fields

        /// <summary>
        ///   Text of the item.
        /// </summary>
        private readonly Property<string> textProperty = new Property<string>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Backed by a Property so that changes reach bound views.
        /// </summary>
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
    }
}
