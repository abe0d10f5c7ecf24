/*
 * Wraps one TestEnum value in a property that starts at First, with a method for setting it.
 */
using Slash.Unity.DataBind.Core.Data;

namespace Slash.Unity.DataBind.Examples.EnumEqualityCheck
{
    /// <summary>
    ///   Context for check enum data bindings.
    /// </summary>
    public class EnumEqualityCheckContext : Context
    {
        #region Fields

        /// <summary>
        ///   Enum value.
        /// </summary>
        private readonly Property<TestEnum> enumProperty = new Property<TestEnum>();

        #endregion

        #region Constructors and Destructors

        public EnumEqualityCheckContext()
        {
            // The initial value goes through the same setter as every later change.
            this.Enum = TestEnum.First;
        }

        #endregion

        #region Public Properties

        public TestEnum Enum
        {
            get
            {
                return this.enumProperty.Value;
            }

            set
            {
                this.enumProperty.Value = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Stores through the Enum setter, so this and direct assignment write the same property.
        /// </summary>
        public void SetEnum(TestEnum newEnum)
        {
            this.Enum = newEnum;
        }

        #endregion
    }
}
