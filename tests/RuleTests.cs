/*
 * Exercises the cover manager and player damage on bare objects. Each test clears the engine and
 * resets _playerdie, which GameManager keeps across tests.
 */
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {

	public RuleTests() {
		Engine.Clear();
		GameManager._playerdie = false;
	}

	/// <summary>
	/// Only the firing point is set, the one position the manager reads.
	/// </summary>
	static CoverPoint Point(float z) {
		return new CoverPoint { firingPoint = new GameObject("Firing point") { transform = { position = new Vector3(0, 0, z) } }.transform };
	}

	[Fact]
	public void CoverManagerHandsOutTheClosestFreePointOneRequestAFrameAndQueuesTheRest() {
		EnemiesCoverPointsManager manager = new GameObject("Managers").AddComponent<EnemiesCoverPointsManager>();
		manager.allPoints.AddRange(new[] { Point(10), Point(5) });
		EnemyCover[] covers = new EnemyCover[3];
		for (int i = 0; i < 3; i++) {
			covers[i] = new GameObject("Enemy").AddComponent<EnemyCover>();
			manager.QueueToGetClosestCoverPoint(new Vector3(), covers[i]);
		}
		// Frame 1: seen from the origin, z 5 beats z 10, so covers[0] gets point 1.
		Engine.Step(0.02f);
		Assert.Equal(new[] { false, true }, manager.allPoints.ConvertAll(p => p.occupied));
		// Frame 2 gives covers[1] point 0, and frame 3 finds none free, so covers[2] stays queued.
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.Equal(new[] { true, true }, manager.allPoints.ConvertAll(p => p.occupied));
		covers[0].ResetCoverPoint();
		Assert.False(manager.allPoints[1].occupied);
		// This frame hands the point freed by covers[0] to the waiting covers[2].
		Engine.Step(0.02f);
		covers[1].ResetCoverPoint();
		Assert.Equal(new[] { false, true }, manager.allPoints.ConvertAll(p => p.occupied));
		covers[2].ResetCoverPoint();
		Assert.False(manager.allPoints[1].occupied);
	}

	[Fact]
	public void PlayerLosesDamageAndDiesAtZero() {
		FPSPlayer player = new GameObject("Player").AddComponent<FPSPlayer>();
		// 100 − 60 leaves 40, and the second 40 reaches exactly 0, which already counts as death.
		player.ApplyDamage(60);
		Assert.Equal(40, GameManager._playerHealth);
		Assert.False(GameManager._playerdie);
		player.ApplyDamage(40);
		Assert.True(GameManager._playerdie);
	}
}
