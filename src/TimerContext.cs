/*
 * Bindable timer state for the UI: a float Ratio, a whole-second total and a count. Each is stored
 * in a Property, so assigning through its public accessor notifies bound views. The class holds no
 * logic, so whatever drives the timer must set all three.
 */
using Slash.Unity.DataBind.Core.Data;

public class TimerContext : Context {
    private readonly Property<float> ratioProperty = new Property<float>();
    private readonly Property<int> totalSecondsProperty = new Property<int>();
    private readonly Property<int> countProperty = new Property<int>();

    public float Ratio {
        get { return this.ratioProperty.Value; }
        set { this.ratioProperty.Value = value; }
    }

    public int TotalSeconds {
        get { return this.totalSecondsProperty.Value; }
        set { this.totalSecondsProperty.Value = value; }
    }

    public int Count {
        get { return this.countProperty.Value; }
        set { this.countProperty.Value = value; }
    }
}
