using UnityEngine;

/// <summary>
/// Tick resources are resources that are subscriped to the tick system
/// for tick resources, there must be component of type IResourcePoolModifier
/// 
/// IResourcePoolModifiers could be generator, extractor, consumer, digester
/// and all those objects are bound to designated tick based loops instead of a one time call
/// </summary>
public class TickResourceSubscriber : MonoBehaviour, ITickSubscriber {

	#region Fields

	/// <summary>
	/// Legacy boolean, switch between external/globally determined tick speed
	/// or an internal tick speed
	/// </summary>
	public bool UseGlobalTimeTick = false;

	/// <summary>
	/// The tick value that this subscriber is bound to
	/// each tick determines something different
	/// generator's tick is per second per trigger
	/// extractor, digestor's tick is per trigger
	/// </summary>
	public int Tick;
	/// <summary>
	/// Interval of the last subscription; Update compares Tick against it to detect a change.
	/// </summary>
	private int lastTick;

	/// <summary>
	/// array of IResourcePoolModifiers attached to the parent
	/// </summary>
	private IResourcePoolModifier[] resourceModifiers;

	/// <summary>
	/// array of objects who are either an input or output or both, revised version
	/// of IResourceIn/Out
	/// </summary>
	private IResourceInOut[] resourceInOuts;

	#endregion

	#region Properties

	/// <summary>
	/// Property proxy to updated the tick variable
	/// </summary>
	public int SecondsPerTick {
		get { return Tick; }
		set {Tick = value;}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Interface member function invoked by the TickSchedular class
	/// It loops through all the components in the object and invoke all
	/// that are of the type IResourcePoolModifiers or IResourceInOut
	/// 
	/// Executes all modifier changes then executes all input and output changes
	/// </summary>
	public void OnTick() {
		// All modifiers run before any in/out transfer. Unused slots hold null and are skipped.
		for (int i = 0; i < resourceModifiers.Length; ++i) {
			if (resourceModifiers [i] == null) {
				continue;
			}
			resourceModifiers [i].Apply ();
		}

		for (int i = 0; i < resourceInOuts.Length; ++i) {
			if (resourceInOuts [i] == null) {
				continue;
			}
			resourceInOuts [i].Apply ();
		}
	}

	/// <summary>
	/// Editor only, upon value change of Tick, refresh tick member variable
	/// </summary>
	private void OnValidate() {
		// When UseGlobalTimeTick is set, this overwrites Tick with the global value.
		SecondsPerTick = UseGlobalTimeTick ? TickSchedular.GlobalTimePerTick : Tick;
	}

	/// <summary>
	/// Subscribe parent object with the TickSchedular
	/// </summary>
	public void Subscribe() {
		TickSchedular.Subscribe (this, Tick);
	}

	/// <summary>
	/// Unsubscribe the parent object from the tick system
	/// Most likely used for object deactivation and destruction
	/// </summary>
	public void UnSubscribe() {
		TickSchedular.UnSubScribe (this);
	}

	#endregion

	#region Monobehaviour Callbacks

	private void Start() {
		lastTick = UseGlobalTimeTick ? TickSchedular.GlobalTimePerTick : Tick;
		var coms = GetComponents (typeof(Component));
		// Room for ten of each kind. Slots past the found count stay null, which OnTick skips.
		resourceModifiers = new IResourcePoolModifier[10];
		resourceInOuts = new IResourceInOut[10];
		int countModifiers = 0;
		int countIO = 0;
		for (int i = 0; i < coms.Length; ++i) {
			if (coms [i] is IResourcePoolModifier) {
				var m = coms [i] as IResourcePoolModifier;
				resourceModifiers [countModifiers] = m;
				countModifiers++;
			} else if (coms [i] is IResourceInOut) {
				var io = coms [i] as IResourceInOut;
				resourceInOuts [countIO] = io;
				countIO++;
			}
		}

		// OnEnable has already subscribed with the same Tick, so this call does nothing unless
		// Tick differs.
		Subscribe ();
	}

	void Update()
	{
		if (Tick != lastTick) {
			lastTick = Tick;
			// Subscribe moves this subscriber from its old interval to the new one.
			Subscribe ();
		}
	}

	void OnDisable()
	{
		UnSubscribe ();
	}

	void OnEnable()
	{
		Subscribe ();
	}

	void OnDestroy()
	{
		// Has no effect once OnDisable has removed the subscriber, because unknown subscribers are
		// ignored.
		UnSubscribe ();
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position + new Vector3 (0, 2, 0), "Generator-Icon.png");
	}

	#endregion
}
