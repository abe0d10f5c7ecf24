using Slash.Unity.DataBind.Core.Data;

/// <summary>
/// Bound progress shown in the UI: HR bar and XP bar as 0-1 fractions, the player's health and the
/// camp's HR count.
/// </summary>
public class ProgressContext : Context {
    private readonly Property<float> hrProgressProperty = new Property<float>();
    private readonly Property<float> playerHealthProperty = new Property<float>();
    private readonly Property<float> xpProperty = new Property<float>();
    private readonly Property<float> hrCountProperty = new Property<float>();

    public float HrProgress {
        get { return this.hrProgressProperty.Value; }
        set { this.hrProgressProperty.Value = value; }
    }

    public float PlayerHealth {
        get { return this.playerHealthProperty.Value; }
        set { this.playerHealthProperty.Value = value; }
    }

    public float Xp {
        get { return this.xpProperty.Value; }
        set { this.xpProperty.Value = value; }
    }

    public float HrCount {
        get { return this.hrCountProperty.Value; }
        set { this.hrCountProperty.Value = value; }
    }
}
