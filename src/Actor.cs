using System;
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tactical;

/// <summary>
/// EquipWeapon looks up WeaponSocketHandler on this object, so the attribute makes sure it is
/// present.
/// </summary>
[RequireComponent(typeof(WeaponSocketHandler))]
public class Actor : MonoBehaviour, IDamageable {

	public float Fear { get; set ; }
	public float MinFear;
	public float MaxFear;
	public float Aggression{ get; set ; }
	public float MinAggression;
	public float MaxAggression;  
	public float walkingSpeed;

	public bool canCrouch;

	public bool canMove = true;

	public bool canDie = true;

	public Animator Animator;
	public Transform WeaponSocket;

	public float CurrentHealth;
	public float MaxHealth;
	public float HealthRegen;

	public bool HasWeapon = false;
	public bool AutoAim = false;
	public IWeapon Weapon = null;
	public GameObject WeaponOBJ;

	private bool isShooting = false;

	public bool ContinuesShooting = false;

	[HideInInspector]
	public Vector3 AutoAimAt;

	public event Action OnHit;

	/// <summary>
	/// Holds the object from the previous EquipWeapon call so the next call can destroy it.
	/// </summary>
	GameObject LastWeapon = null;
	// Use this for initialization
	void Start () 
	{
		if(WeaponOBJ != null)
		{
			Weapon = WeaponOBJ.GetComponent<IWeapon>();
			Weapon.Holder =  this;
		}
	}

	void Update () 
	{
		// Continuous fire shoots every frame at AutoAimAt, whatever AutoAim says, from Shoot until
		// StopShooting.
		if(Weapon != null && isShooting)
		{
			Weapon.Shoot(AutoAimAt);
		}
	}




	/// <summary>
	/// Equips a weapon to the actor's weapon socket and ties the weapon holder to this actor
	/// </summary>
	/// <param name="weapon">Weapon.</param>
	public void EquipWeapon(GameObject weapon)
	{	
		if(LastWeapon != null)Destroy(LastWeapon);
		WeaponOBJ = weapon;
		Weapon = WeaponOBJ.GetComponent<IWeapon>();
		Weapon.Holder =  this;
		// The socket is chosen by weapon type, so each type can sit on a different socket.
		WeaponOBJ.transform.parent = GetComponent<WeaponSocketHandler>().GetSocket(Weapon.Type).transform;
		// Zeroing the local position puts the weapon at the socket origin; its world rotation then
		// matches the socket.
		WeaponOBJ.transform.localPosition = Vector3.zero;
		WeaponOBJ.transform.rotation = GetComponent<WeaponSocketHandler>().GetSocket(Weapon.Type).transform.rotation;
		Weapon.ShowGUIContext(tag == "Player");
		if(Weapon is ProjectileWeapon)
		{
			(Weapon as ProjectileWeapon).ForwardShooting = tag != "Player";
		}
		
		Weapon.Init();
		LastWeapon = weapon;

		if(Weapon != null)
		{
			// These values feed the animator's WeaponType parameter. Shotgun and GrenadeLauncher
			// share one value, and a type not listed leaves the parameter as it was.
			switch(Weapon.Type)
			{
			case WeaponType.Pistol :
				Animator.SetInteger("WeaponType", 0);
				break;
			case WeaponType.Machinegun :
				Animator.SetInteger("WeaponType", 4);
				break;
			case WeaponType.Rifle :
				Animator.SetInteger("WeaponType", 1);
				break;
			case WeaponType.Shotgun :
			case WeaponType.GrenadeLauncher :
				Animator.SetInteger("WeaponType", 2);
				break;
			case WeaponType.SMG :
				Animator.SetInteger("WeaponType", 5);
				break;
			}
		}
	}

	/// <summary>
	/// Yaw of the player within the current camera direction
	/// </summary>
	/// <param name="weight">Weight.</param>
	public void AnimateSetAimX(float weight)
	{
		Animator.SetFloat("AimX", weight);
	}


	/// <summary>
	/// Pitch of the player within current camera direction
	/// </summary>
	/// <param name="weight">Weight.</param>
	public void AnimateSetAimY(float weight)
	{
		Animator.SetFloat("AimY", weight);
	}

	/// <summary>
	/// Move the actor forward
	/// </summary>
	/// <param name="weight">Weight.</param>
	public void AnimateForward(float weight)
	{
		Animator.SetFloat("WalkY", weight);
	}

	/// <summary>
	/// Move the actor to Strafe
	/// </summary>
	/// <param name="weight">Weight.</param>
	public void AnimateStrafe(float weight)
	{
		Animator.SetFloat("WalkX", weight);
	}





	/// <summary>
	/// A zero direction only makes sense with AutoAim or continuous fire, which ignore the
	/// argument.
	/// </summary>
	public void Shoot()
	{
		Shoot(Vector3.zero);
	}

	public void Shoot(Vector3 direction)
	{
		if(ContinuesShooting)
		{
			isShooting = true;
		}
		else
		{
			// A weapon must already be set, or this call throws.
			Weapon.Shoot(AutoAim ? AutoAimAt : direction);
		}
	}


	public void Reload()
	{
		if(Weapon is ProjectileWeapon) ((ProjectileWeapon)Weapon).Reload();
	}

	/// <summary>
	/// Death plays at most once. While canDie is false this only frees movement again.
	/// </summary>
	protected void Dead()
	{
		if(!canDie)
		{
			canMove = true;
		}
		else if(canDie)
		{	
			Animator.SetTrigger("Death");
			canDie = false;
			canMove = false;		
		}

	}

	protected void ReceiveDamage()
	{
		if(OnHit != null)
			OnHit.Invoke();
		
		// A dead actor has canDie false; further hits leave its corpse as it is.
		if(CurrentHealth <= 0 && canDie)
		{			
			Dead ();
			canDie = false;
		}
	}

	public void OpenBox()
	{

	}

	public void StopShooting()
	{
		isShooting = false;
	}

	protected void Loot()
	{


	}

	/// <summary>
	/// canCrouch works as the crouched state: each call toggles it, and crouching stops movement.
	/// </summary>
	public void Crouch()
	{
		if(!canCrouch)
		{
			canCrouch = true;
			Animator.SetBool("Crouch", true);
			canMove = false;
		}
		else if(canCrouch)
		{
			canCrouch = false;
			Animator.SetBool("Crouch", false);
			canMove = true;
		}
		
		
	}


	/// <summary>
	/// Damage the actor for the specified amount
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void Damage(float amount)
	{
		// Health is not clamped and can go below zero; IsAlive treats zero or less as dead.
		CurrentHealth -= amount;
		ReceiveDamage();
	}

	public bool IsAlive()
	{
		return CurrentHealth > 0;
	}

}
