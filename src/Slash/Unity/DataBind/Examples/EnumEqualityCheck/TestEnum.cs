namespace Slash.Unity.DataBind.Examples.EnumEqualityCheck
{
    /// <summary>
    ///   Enum whose value the example context holds and checks.
    /// </summary>
    public enum TestEnum
    {
        First
    }
}
