/*
 * Two contexts. One keeps the list of submitted message strings plus the current input text, and
 * the other pairs a text with a sprite icon. Submitting logs the message, appends it to the list
 * and then blanks the text.
 */
namespace Slash.Unity.DataBind.Examples.InputFieldGetter
{
    using Core.Data;
    using UnityEngine;

    /// <summary>
    ///   Context of the label setter example scene.
    /// </summary>
    public class InputFieldGetterContext : Context
    {
        #region Fields

        /// <summary>
        /// Submitted strings in arrival order; duplicates and empty strings are kept, since
        /// SubmitMessage adds them without any check.
        /// </summary>
        private readonly Collection<string> messages = new Collection<string>();

        private readonly Property<string> textProperty = new Property<string>();

        public InputFieldGetterContext(){}

        #endregion

        #region Public Properties

        public Collection<string> Messages
        {
            get
            {
                return this.messages;
            }
        }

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

        /// <summary>
        /// Text is cleared only after the message is stored, so calling this with the current Text
        /// still records what was typed.
        /// </summary>
        public void SubmitMessage(string message)
        {
            Debug.Log("Message: " + message);
            this.messages.Add(message);
            // reset
            this.Text = string.Empty;
        }
    }

    /// <summary>
    /// Item context pairing a text with an icon sprite, each held in its own property.
    /// </summary>
    public class MessageContext : Context
    {
        #region Fields

        /// <summary>
        ///   Text of the item.
        /// </summary>
        private readonly Property<string> textProperty = new Property<string>();

        /// <summary>
        ///   Icon shown next to the text.
        /// </summary>
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        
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

        public Sprite Icon
        {
            get
            {
                return this.iconProperty.Value;
            }

            set
            {
                this.iconProperty.Value = value;
            }
        }

        #endregion
    }
}
