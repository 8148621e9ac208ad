/*
 * Drives the enemies through whole scenes built with Level, stepping 0.02 s frames and asserting
 * on component state, animations, positions and printed output. Before every test the constructor
 * empties the engine and rebuilds the managers, the HUD and a player at (0, 1, 8), in front of an
 * enemy at the origin with its default heading. Tests that must go unseen move the player away.
 * Run steps about seconds × 50 frames, RunUntil steps until a condition holds, and Woken starts an
 * enemy and wakes it by hand.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each part of the enemies' behaviour, on scenes built with the start's builders, then the rules they rest on.
public class EnemyTests {
	readonly Text hud;
	readonly GameObject player;

	public EnemyTests() {
		// Engine state is static, so each test starts from an empty world.
		Engine.Clear();
		hud = Level.Managers();
		player = Level.Player(new Vector3(0, 1, 8));
	}

	static void Run(float seconds) {
		for (int i = 0; i < seconds * 50; i++) Engine.Step(0.02f);
	}

	static void RunUntil(Func<bool> done) {
		// Stepping is capped at 1000 frames, 20 simulated seconds, after which the assert fails
		// the test instead of looping forever.
		for (int i = 0; i < 1000 && !done(); i++) Engine.Step(0.02f);
		Assert.True(done());
	}

	static StringWriter Console() {
		StringWriter output = new StringWriter();
		// Redirects Console output so that tests can search the printed sound and collision lines.
		System.Console.SetOut(output);
		return output;
	}

	// Started, then woken as a relayed alarm wakes it, which alarms only 5 units.
	static EnemyAI Woken(GameObject enemy) {
		// One frame runs first, so Start has run on the enemy's components before GotActive is
		// called.
		Engine.Step(0.02f);
		enemy.GetComponent<EnemyAI>().GotActive(true);
		return enemy.GetComponent<EnemyAI>();
	}

	[Fact]
	public void PatrolWalksToEachWaypointWaitsThereAndWraps_WithoutWaypointsItSwitchesOff() {
		player.transform.position = new Vector3(0, 1, 100);
		GameObject enemy = Level.Enemy("Enemy", new Vector3(), new Vector3(0, 0, 4), new Vector3(0, 0, -4));
		GameObject still = Level.Enemy("Still", new Vector3(20, 0, 0));
		GameObject halted = Level.Enemy("Halted", new Vector3(-20, 0, 0), new Vector3(-20, 0, 0.1f), new Vector3(-20, 0, -4));// at its stopping distance
		AnimationController anim = enemy.GetComponent<AnimationController>();
		Run(1);
		Assert.Equal(AnimationType.walk, anim.currentAnimation);
		// The enemy moves about 2 units a second: after 1 s it is halfway to the waypoint at z 4,
		// and by 3 s it waits there idle.
		Assert.Equal(2, enemy.transform.position.z, 0.1);
		Assert.False(still.GetComponent<EnemyPatrol>().patrol);
		Run(2);
		Assert.Equal(AnimationType.idle, anim.currentAnimation);
		Assert.Equal(4, enemy.transform.position.z, 0.1);
		// Halted started within stopping distance of its first point yet passed z -1 toward the
		// second, so such a point still counts as reached.
		Assert.True(halted.transform.position.z < -1);
		Run(8);
		Assert.Equal(AnimationType.walk, anim.currentAnimation);
		Assert.InRange(enemy.transform.position.z, -3.9f, -1);
		// Facing +z while between -3.9 and -1 means the enemy reached z -4 and is heading back
		// toward z 4, so the route wraps.
		Assert.True(enemy.transform.forward.z > 0.99f);
	}

	[Fact]
	public void ASightedEnemyWakesAndAlarmsTwentyUnitsOneASecond_ARelayedWakeAlarmsFive() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3(), new Vector3());
		EnemyAI near = Level.Enemy("Near", new Vector3(18, 0, 0)).GetComponent<EnemyAI>();
		// At 22 units, Relayed is beyond the 20 the sighted enemy alarms, but only 4 from Near,
		// inside the 5 a relayed wake alarms.
		EnemyAI relayed = Level.Enemy("Relayed", new Vector3(22, 0, 0)).GetComponent<EnemyAI>();
		Engine.Step(0.02f);
		Assert.True(enemy.GetComponent<EnemyAI>().amIActive());
		Assert.False(enemy.GetComponent<EnemyPatrol>().patrol);
		Assert.Equal(100, enemy.GetComponent<EnemyAI>().listenDistance);
		Assert.False(near.amIActive());
		Run(1.1f);
		// Near, 18 units off, wakes with the first alarm about a second in; Relayed wakes only a
		// second later, from Near.
		Assert.True(near.amIActive());
		Assert.False(relayed.amIActive());
		Run(1);
		Assert.True(relayed.amIActive());
	}

	[Fact]
	public void AnAwakeEnemyTakesNoFurtherAlarm_SoTheChainEnds() {
		player.transform.position = new Vector3(0, 1, -200);
		GameObject first = Level.Enemy("First", new Vector3());
		Level.Enemy("Second", new Vector3(4, 0, 0));
		EnemyAI late = Level.Enemy("Late", new Vector3(60, 0, 0)).GetComponent<EnemyAI>();
		Woken(first);
		Run(3);
		// Late is moved within 5 units of both only after they woke, and it stays asleep, so the
		// awake pair raise no later relayed alarm.
		late.transform.position = new Vector3(0, 0, 4);
		Run(3);
		Assert.False(late.amIActive());
	}

	[Fact]
	public void APlayerBehindIsNotSeen_WithinThreeUnitsTheEnemyWakesAnyway() {
		player.transform.position = new Vector3(0, 1, -8);
		EnemyAI enemy = Level.Enemy("Enemy", new Vector3()).GetComponent<EnemyAI>();
		Run(0.5f);
		Assert.False(enemy.amIActive());
		// 2.5 units is inside the 3 at which the enemy wakes without sight.
		player.transform.position = new Vector3(0, 1, -2.5f);
		Engine.Step(0.02f);
		Assert.True(enemy.amIActive());
	}

	[Fact]
	public void AnAwakeEnemyRunsTowardThePlayerAndStopsAtAttackDistance() {
		player.transform.position = new Vector3(0, 1, 20);
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		Woken(enemy);
		Run(1);
		Assert.Equal(AnimationType.run, enemy.GetComponent<AnimationController>().currentAnimation);
		Assert.Equal(2, enemy.transform.position.z, 0.1);
		Run(6);
		// At about 2 units a second the enemy reaches z 10 near the 5 s mark and holds there, 10
		// short of the player at z 20.
		Assert.Equal(10, enemy.transform.position.z, 0.1);
	}

	[Fact]
	public void TheEnemyReservesTheFreeCoverPointClosestToThePlayerAndFiresFromIt() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		Level.Cover(new Vector3(0, 0, -6), new Vector3(0, 0, -8));
		Level.Cover(new Vector3(3, 0, 4), new Vector3(3, 0, 2));
		EnemyCover cover = enemy.GetComponent<EnemyCover>();
		// Point 1's firing point is nearer both the enemy (5 against 6) and the player (about 5.1
		// against 14.0), so it is the one reserved while the status is Busy.
		Run(0.2f);
		Assert.Equal(CoverStatus.Busy, cover.coverStatus);
		Assert.False(EnemiesCoverPointsManager.instance.allPoints[0].occupied);
		Assert.True(EnemiesCoverPointsManager.instance.allPoints[1].occupied);
		Run(3);
		Assert.Equal(CoverStatus.Fire, cover.coverStatus);
		Assert.Equal(0, Vector3.Distance(enemy.transform.position, new Vector3(3, 0, 4)), 0.2);
	}

	[Fact]
	public void AfterAChaseTheEnemyFreesItsPointAndWaitsForAFreeOne() {
		EnemyCover first = Level.Enemy("First", new Vector3()).GetComponent<EnemyCover>();
		Level.Cover(new Vector3(3, 0, 4), new Vector3(3, 0, 2));
		Run(3);
		EnemyCover second = Level.Enemy("Second", new Vector3(1, 0, 2)).GetComponent<EnemyCover>();
		Run(1);
		first.findCover = true;// as chase leaves it
		Run(3);
		// Second's request, made while the point was taken, waits at the head of the manager's
		// queue. When First frees the point it goes to Second, and First is left waiting Busy.
		Assert.Equal(CoverStatus.Busy, first.coverStatus);
		Assert.Equal(CoverStatus.Fire, second.coverStatus);
	}

	[Fact]
	public void TheEnemyTurnsAndFiresEveryShootingDelay_AShotThroughABoxHitsThePlayerAndAlarmsTenUnits() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		enemy.transform.eulerAngles = new Vector3(0, 180, 0);
		EnemyAI near = Level.Enemy("Near", new Vector3(-8, 0, 0)).GetComponent<EnemyAI>();
		Level.Cover(new Vector3(), new Vector3(0, 0, -4));
		GameObject box = Level.Box(new Vector3(0, 1.5f, 4.1f));
		EnemyAttack attack = enemy.GetComponent<EnemyAttack>();
		Woken(enemy);
		// The box's Cube sits at z 4.1, on the line from the enemy to the player at z 8, while the
		// enemy starts facing away toward -z.
		RunUntil(() => attack.bulletsLeft < 30);
		float firstShot = Time.time;
		Assert.Equal(28, attack.bulletsLeft);
		Assert.False(box);
		// The first firing frame takes two bullets, destroys the box and drops health from 100 to
		// 40.
		Assert.Equal(40, GameManager._playerHealth);
		Assert.True(attack.muzzle.activeSelf);
		Run(0.2f);
		Assert.False(attack.muzzle.activeSelf);
		Assert.True(enemy.transform.forward.z > 0.9f);
		Assert.False(near.amIActive());
		RunUntil(() => attack.bulletsLeft < 28);
		// Two shots are one shootingDelay apart, within 0.03 s, about one frame.
		Assert.Equal(attack.shootingDelay, Time.time - firstShot, 0.03);
		Run(0.2f);
		// Near, 8 units off and inside the 10 a shot alarms, is still asleep 0.2 s after the first
		// shot but awake 0.2 s after the second.
		Assert.True(near.amIActive());
	}

	[Fact]
	public void OutOfBulletsTheEnemyReloadsOnceAtTheSafePointOnlyAndGoesBack() {
		// Level names the reload clip reload, and AudioSource prints each clip's name, so the
		// captured text counts reloads.
		StringWriter output = Console();
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		Level.Cover(new Vector3(), new Vector3(0, 0, -4));
		EnemyAttack attack = enemy.GetComponent<EnemyAttack>();
		EnemyCover cover = enemy.GetComponent<EnemyCover>();
		AnimationController anim = enemy.GetComponent<AnimationController>();
		attack.bulletsLeft = 1;
		RunUntil(() => attack.bulletsLeft == 0);
		Run(1);
		Assert.Equal(CoverStatus.Busy, cover.coverStatus);
		Assert.Equal(AnimationType.run, anim.currentAnimation);
		// One second after emptying its clip, the enemy runs to the safe point with no reload
		// started yet.
		Assert.DoesNotContain("sound", output.ToString());
		RunUntil(() => cover.coverStatus == CoverStatus.Safe);
		Run(0.1f);
		Assert.Equal(AnimationType.reload, anim.currentAnimation);
		Assert.True(anim.locked);
		Assert.Equal(0, attack.bulletsLeft);
		Run(1.5f);
		Assert.Equal(30, attack.bulletsLeft);
		Assert.False(anim.locked);
		// A single match shows the reload ran only once.
		Assert.Single(Regex.Matches(output.ToString(), "sound: reload"));
		RunUntil(() => cover.coverStatus == CoverStatus.Fire);
		Assert.Equal(0, enemy.transform.position.z, 0.8);
	}

	[Fact]
	public void ADeadEnemyStopsFreesItsCoverDropsItsWeaponAlarmsTenUnitsAndIgnoresAlarms() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		enemy.transform.eulerAngles = new Vector3(0, 180, 0);
		EnemyAI near = Level.Enemy("Near", new Vector3(-8, 0, 0)).GetComponent<EnemyAI>();
		Level.Cover(new Vector3(0, 0, -6), new Vector3(0, 0, -8));
		ThrowWeapon thrower = enemy.GetComponent<ThrowWeapon>();
		thrower.otherObject = new GameObject("Ragdoll");
		thrower.wireless = new GameObject("Wireless");
		thrower.otherObject.SetActive(false);
		thrower.wireless.SetActive(false);
		EnemyAI ai = Woken(enemy);
		Run(1);
		Vector3 at = enemy.transform.position;
		Assert.True(EnemiesCoverPointsManager.instance.allPoints[0].occupied);
		enemy.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
		Run(1.1f);
		Assert.Equal(at, enemy.transform.position);
		Assert.False(ai.amIActive());
		// colliderss tests false, so Die destroyed the Colliders child.
		Assert.False(ai.colliderss);
		Assert.False(EnemiesCoverPointsManager.instance.allPoints[0].occupied);
		GameObject weapon = GameObject.FindGameObjectWithTag("Weapon");
		Assert.Equal(at, weapon.transform.position);
		// Rigidbody.AddForce adds straight into velocity, which starts at zero, so (0, 0, 8) is
		// the whole push.
		Assert.Equal(new Vector3(0, 0, 8), weapon.GetComponent<Rigidbody>().velocity);
		Assert.False(thrower.disableWeapon.activeSelf);
		Assert.True(thrower.otherObject.activeSelf && thrower.wireless.activeSelf);
		// The count is exactly 1 because GameManager clears kills on the first frame, as the
		// new-level test shows.
		Assert.Equal(1, GameManager._enemiesKilled);
		// Near, 8 units away and inside the 10 a death alarms, has been woken.
		Assert.True(near.amIActive());
		enemy.SendMessage("GotActive", true, SendMessageOptions.DontRequireReceiver);
		Assert.False(ai.amIActive());
		Run(29);
		// About 30 s after the death, the dropped weapon is gone.
		Assert.Null(GameObject.FindGameObjectWithTag("Weapon"));
	}

	[Fact]
	public void AnEnemyKilledWhilePatrollingStaysWhereItFell() {
		player.transform.position = new Vector3(0, 1, -100);
		GameObject enemy = Level.Enemy("Enemy", new Vector3(), new Vector3(0, 0, 4));
		Run(0.5f);
		Vector3 at = enemy.transform.position;
		enemy.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
		Run(1);
		Assert.Equal(at, enemy.transform.position);
	}

	[Fact]
	public void ARespawnedEnemyIsAwakeAtItsSpawnPoseIdleAndFreeToChaseAgain() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		enemy.transform.eulerAngles = new Vector3(0, 90, 0);
		Level.Cover(new Vector3(0, 0, -11), new Vector3(0, 0, -12));
		EnemyAI ai = Woken(enemy);
		Run(1);
		enemy.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
		Run(0.5f);
		player.transform.position = new Vector3(0, 1, 20);
		ai.SetUpRespawn();
		ai.UpdateRespawn();
		Assert.True(ai.amIActive());
		Assert.Equal(new Vector3(), enemy.transform.position);
		Assert.Equal(90, enemy.transform.eulerAngles.y);
		Assert.Equal(AnimationType.idle, ai.anim.currentAnimation);
		Run(1);
		// Running to z > 1 takes the enemy toward the player at z 20, not to the cover point at z
		// -11.
		Assert.Equal(AnimationType.run, ai.anim.currentAnimation);
		Assert.True(enemy.transform.position.z > 1);
	}

	[Fact]
	public void WithThePlayerInRangeARespawnedEnemyTakesCoverAgain() {
		GameObject enemy = Level.Enemy("Enemy", new Vector3());
		Level.Cover(new Vector3(0, 0, 2), new Vector3(0, 0, -2));
		EnemyAI ai = Woken(enemy);
		Run(2);
		enemy.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
		Run(0.5f);
		ai.SetUpRespawn();
		ai.UpdateRespawn();
		Run(2);
		Assert.Equal(CoverStatus.Fire, enemy.GetComponent<EnemyCover>().coverStatus);
		// The point freed at death is reserved again and fired from, at z 2.
		Assert.Equal(2, enemy.transform.position.z, 0.3);
	}

	[Fact]
	public void TheHudShowsTheKillCount() {
		Engine.Step(0.02f);
		GameManager._enemiesKilled = 3;
		// The count is set after the first frame, which clears kills, and the next frame shows it.
		Engine.Step(0.02f);
		Assert.Equal("3", hud.text);
	}

	[Fact]
	public void ANewLevelClearsKillsCoinsAndFlagsButKeepsHealthAndTheTarget() {
		GameManager._enemiesKilled = GameManager.coins = 5;
		GameManager._PlayCOtrol = GameManager._levelload = true;
		GameManager._playerHealth = 40;
		GameManager._enemiesToBeKilled = 10;
		Engine.Step(0.02f);
		Assert.Equal(0, GameManager._enemiesKilled + GameManager.coins);
		Assert.False(GameManager._PlayCOtrol || GameManager._levelload);
		Assert.Equal(40, GameManager._playerHealth);
		Assert.Equal(10, GameManager._enemiesToBeKilled);
	}

	[Fact]
	public void AParticleHitPrintsCollision() {
		StringWriter output = Console();
		Level.Enemy("Enemy", new Vector3()).SendMessage("OnParticleCollision", null, SendMessageOptions.DontRequireReceiver);
		Assert.Contains("Collision", output.ToString());
	}
}
