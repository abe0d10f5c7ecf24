/// <summary>
/// A store of one resource that amounts are put into and taken out of.
/// </summary>
public interface IResourcePool {
	bool IsActive { get; }
	bool IsEmpty { get; }
	/// <summary>Puts value in; returns the overflow.</summary>
	float In(float value = 1);
	/// <summary>Takes output out; returns the amount handed out.</summary>
	float Out(float output = 1);
	/// <summary>Pulls from r into this pool; false when nothing moved.</summary>
	bool ApplyIn(IResourcePool r, float amount);
	/// <summary>Pushes amount from this pool into r; false when nothing moved.</summary>
	bool ApplyOut(IResourcePool r, float amount);
}
