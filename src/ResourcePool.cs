using UnityEngine;

/// <summary>
/// Resource pool that stores input and can output a predefined amount of resource
/// </summary>
public class ResourcePool : MonoBehaviour, IResourcePool {

	#region Action Delegate

	/// <summary>
	/// Raised after every In or Out on a finite pool, even when the amount was zero; handlers see
	/// the clamped Content.
	/// </summary>
	public event System.Action OnResourceChange;

	#endregion

	#region Fields

	/// <summary>
	/// The resource that is inside the pool
	/// </summary>
	public float Content;

	/// <summary>
	/// Resource pool has unlimited resource and won't take any in
	/// </summary>
	public bool Infinite;

	/// <summary>
	/// The maximum capacity this resource pool can store
	/// </summary>
	public float Capacity = 100;

	/// <summary>
	/// Current health of the resource
	/// </summary>
	public float Health = 100;

	/// <summary>
	/// The resource requirement to fill the resource
	/// </summary>
	public float InputRequirement = 1 / 100.0f;

	/// <summary>
	/// The resource flag determines the resource's behaviour with allow and disallow
	/// </summary>
	public bool isActive = true;

	#endregion

	#region Properties

	public bool IsFull {
		// Exact comparison works because In clamps any overflow to exactly Capacity.
		get { return Content == Capacity; }
		private set {}
	}

	public bool IsEmpty {
		get { return Content == 0; }
	}

	public float RequiredResources {
		get {
			return InputRequirement;
		}
		set {
			InputRequirement = value;
		}
	}

	public bool IsActive {
		get { return isActive; }
		set { isActive = value; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// Put resource into the system.
	/// </summary>
	/// <returns>Overflow from the resource input.</returns>
	public float In(float value = 1) {
		// An infinite pool takes nothing in, so the whole value is handed back as overflow.
		if (Infinite) {
			return value;
		}

		// Overflow is measured before the clamp, because the clamp throws it away. Example:
		// Content 90, Capacity 100, In(25) leaves 100 and returns 15.
		Content += value;
		float ret = 0;

		if (Content > Capacity) {
			ret = Content - Capacity;
		}

		// A negative value can lower Content, but never below 0.
		Content = Mathf.Clamp (Content, 0, Capacity);

		if (OnResourceChange != null) {
			OnResourceChange ();
		}
		return ret;
	}

	/// <summary>
	/// Output resular amounts of resource from the resource pool.
	/// </summary>
	/// <returns>Output resource.</returns>
	/// <param name="output">Output.</param>
	public float Out(float output = 1)
	{
		// Infinite pools hand out the full amount without changing Content or raising
		// OnResourceChange.
		if (Infinite) {
			return output;
		}

		float ret = 0;

		if (output > Content)
		{
			ret = Content;
			Content = 0;
		}
		else 
		{
			Content -= output;	
			ret = output;
		}

		Content = Mathf.Clamp (Content, 0, Capacity);

		if (OnResourceChange != null) {
			OnResourceChange ();
		}
		return ret;
	}

	/// <summary>
	/// Interface override method, used to apply ResourcePoolModifiers.
	/// </summary>
	/// <returns><c>true</c> if modifiers were applied [signal for tick system]</returns>
	public bool ApplyModifiers ()
	{
		return false;	//currently modifiers are deprecated, switch to execute method commands
	}

	public bool ApplyOut(IResourcePool r, float amount)
	{
		// An inactive or empty pool moves nothing and returns false, so the caller can tell that
		// no transfer happened. An infinite pool is never empty, whatever its Content.
		if (!IsActive || (IsEmpty && !Infinite)) {
			return false;
		}

		// Out runs first, so this pool's change event fires before the receiver's; what the
		// receiver can't hold comes back here.
		In(r.In(Out(amount)));
		return true;
	}

	public bool ApplyIn(IResourcePool r, float amount)
	{
		if (!IsActive || IsFull) {
			return false;
		}

		// What this pool can't hold goes back to the source.
		r.In (In (r.Out(amount)));
		return true;
	}

	#endregion

	#region Monobehaviour Callbacks

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position + new Vector3 (0, 0.1f, 0), "Storage-Icon.png");
	}

	#endregion

}
