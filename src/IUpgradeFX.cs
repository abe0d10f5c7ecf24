using System;

/// <summary>
/// Source of upgrade events that UpgradeFX plays effects for.
/// </summary>
public interface IUpgradeFX {
	/// <summary>Raised when an upgrade changes the model.</summary>
	event Action OnVisualUpgrade;
	/// <summary>Raised on every upgrade.</summary>
	event Action OnUpgrade;
}
