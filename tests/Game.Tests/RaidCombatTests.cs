/*
 * Exercises combat in a raid level through the Raid helpers: an enemy behaviour tree that shoots
 * the player while another enemy regenerates health, the player's own aiming and firing,
 * crouching, god-mode health, a collision trigger's enter and exit events, and death. Each test
 * builds a fresh game with Start or ToRaid and places enemies with Enemy. It then advances time
 * with Engine.Run or Engine.Step before checking health, rounds, animator parameters and flags.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Game.Tests.Raid;

namespace Game.Tests
{
	public class RaidCombatTests
	{
		[Fact]
		public void BehaviourTreeTasksAnswerFromTheActorAndShootThePlayer()
		{
			Start("CityHood");
			Assert.Same(Player, GlobalVariables.Instance.GetVariable("Player").GetValue());
			// The shooter stands 10 units along z with 30 of 100 health. Its tasks are given in
			// this order: alive check, set alert, alerted check, shoot at the Player-tagged
			// object, then reload.
			Actor shooter = Enemy(0, 10, new ActorIsAlive(), new SetAlertState(), new ActorIsAllerted(), new ShootAction { TargetTag = "Player" }, new ReloadAction());
			Actor healer = Enemy(20, 0, new HealthCondition { MinHealth = 40, MaxHealth = 60 }, new HealthRegenAction());
			healer.HealthRegen = 8; // 70 missing: the last step stops at the maximum
			Engine.Run(0.3f, 0.02f);
			ProjectileWeapon gun = shooter.WeaponOBJ.GetComponent<ProjectileWeapon>();
			Assert.Equal(0, shooter.Animator.GetInteger("WeaponType"));
			Assert.True(shooter.GetComponent<AIController>().IsAlerted);
			// One shot, then the reload holds the next one back.
			Assert.Equal(90, Hero.CurrentHealth);
			Assert.Equal(gun.ClipSize - 1, gun.Rounds);
			// The shooter has only 30 health, so 100 damage kills it. Over the reload time it can
			// no longer fire, and the test expects the player to stay at 90 while the clip fills
			// again.
			shooter.Damage(100);
			Engine.Run(gun.ReloadSpeed, 0.02f);
			Assert.Equal(90, Hero.CurrentHealth);
			Assert.Equal(gun.ClipSize, gun.Rounds);
			Assert.Equal(100, healer.CurrentHealth);
		}

		[Fact]
		public void PlayerShootsAimsCrouchesAndTriggersFire()
		{
			ToRaid();
			Actor target = Enemy(0, 10);
			ProjectileWeapon rifle = Hero.WeaponOBJ.GetComponent<ProjectileWeapon>();
			Engine.Run(0.3f, 0.02f);
			Gui.Shoot();
			Assert.Equal(20, target.CurrentHealth);
			// Facing +x turns the player away from the target at (0, 0, 10), so this shot leaves
			// the target at 20.
			Player.transform.LookAt(new Vector3(10, 0, 0));
			Engine.Run(0.3f, 0.02f);
			Gui.Shoot();
			Assert.Equal(20, target.CurrentHealth);
			Hero.AutoAim = true;
			Hero.AutoAimAt = target.transform.position;
			Engine.Run(0.3f, 0.02f);
			Gui.Shoot();
			Assert.Equal(10, target.CurrentHealth);
			Hero.ContinuesShooting = true;
			Gui.Shoot();
			Engine.Run(0.3f, 0.02f);
			Gui.StopShoot();
			Assert.False(target.IsAlive());
			// After StopShoot the rounds hold steady for 0.5 s. No shot is fired, and a part-empty
			// clip is refilled only once Reload is asked for.
			int rounds = rifle.Rounds;
			Engine.Run(0.5f, 0.02f);
			Assert.Equal(rounds, rifle.Rounds);
			Assert.True(rounds < rifle.ClipSize);
			Gui.Reload();
			Engine.Run(rifle.ReloadSpeed + 0.1f, 0.02f);
			Assert.Equal(rifle.ClipSize, rifle.Rounds);

			Gui.Crouch();
			Assert.True(Hero.Animator.GetBool("Crouch") && !Hero.canMove);
			Gui.Crouch();
			Assert.True(!Hero.Animator.GetBool("Crouch") && Hero.canMove);
			Player.AddComponent<GodmodeHealth>();
			Engine.Step(0.02f);
			Hero.Damage(40);
			Assert.Equal(100, Hero.CurrentHealth);

			CollisionTriggerEvent trigger = Scene.Object("Trigger").AddComponent<CollisionTriggerEvent>();
			trigger.OnEnter = new UnityEvent();
			trigger.OnExit = new UnityEvent();
			int fired = 0;
			trigger.OnEnter.AddListener(() => fired++);
			trigger.OnExit.AddListener(() => fired += 10);
			// The expected 11 is 1 + 10: the player's enter adds 1, the enemy's collider adds
			// nothing, and the player's exit adds 10.
			trigger.SendMessage("OnTriggerEnter", Player.AddComponent<Collider>());
			trigger.SendMessage("OnTriggerEnter", target.gameObject.AddComponent<Collider>());
			trigger.SendMessage("OnTriggerExit", Player.GetComponent<Collider>());
			Assert.Equal(11, fired);
		}

		[Fact]
		public void AnActorDiesOnce()
		{
			Start("CityHood");
			int hits = 0;
			Hero.OnHit += () => hits++;
			Hero.Damage(120);
			Assert.True(Hero.Animator.GetBool("Death"));
			Assert.False(Hero.canMove || Hero.canDie || Hero.IsAlive());
			// Clearing Death by hand shows whether a second hit sets it again. It does not, yet
			// OnHit still fires for that hit, so hits reaches 2.
			Hero.Animator.SetBool("Death", false);
			Hero.Damage(10);
			Assert.False(Hero.Animator.GetBool("Death") || Hero.canMove);
			Assert.Equal(2, hits);
		}
	}
}
