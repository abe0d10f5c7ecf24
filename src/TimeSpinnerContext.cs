/*
 * Bindable context holding a single spin count; setting Spins notifies bound views.
 */
using Slash.Unity.DataBind.Core.Data;

public class TimeSpinnerContext : Context {
    private readonly Property<int> spinsProperty = new Property<int>();

    public int Spins {
        get { return this.spinsProperty.Value; }
        set { this.spinsProperty.Value = value; }
    }
}
