using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds the real objects of a level the way a scene would, with inspector values set as fields.
public static class Level {

	public static GameObject Player(Vector3 position) {
		GameObject player = Place("Player", position);
		player.tag = "Player";
		player.AddComponent<Collider>();
		player.AddComponent<FPSPlayer>();
		return player;
	}

	// On layer 13, the layer of EnemyAI.mask; with no waypoints its patrol switches itself off.
	public static GameObject Enemy(string name, Vector3 position, params Vector3[] wayPoints) {
		GameObject enemy = Place(name, position);
		enemy.layer = 13;
		enemy.AddComponent<Collider>();
		enemy.AddComponent<AnimationController>();
		enemy.AddComponent<EnemyAI>().colliderss = Child("Colliders", enemy);
		EnemyAttack attack = enemy.AddComponent<EnemyAttack>();
		attack.muzzle = Child("Muzzle", enemy);
		attack.muzzle.SetActive(false);
		attack.reloadSound = new AudioClip { name = "reload" };
		EnemyPatrol patrol = enemy.AddComponent<EnemyPatrol>();
		patrol.patrol = true;
		patrol.wayPoints = wayPoints.Select(p => Place("Waypoint", p)).ToArray();
		enemy.AddComponent<EnemyCover>();
		enemy.AddComponent<EnemySight>();
		ThrowWeapon thrower = enemy.AddComponent<ThrowWeapon>();
		thrower.disableWeapon = Child("Gun", enemy);
		thrower.gunInstantiatePoint = thrower.disableWeapon.transform;
		thrower.weapon = new GameObject("Weapon");
		thrower.weapon.tag = "Weapon";
		thrower.weapon.AddComponent<Rigidbody>();
		thrower.weapon.SetActive(false);
		thrower.applyForce = true;
		enemy.AddComponent<EnemyHit>();
		return enemy;
	}

	public static void Cover(Vector3 firingPoint, Vector3 safePoint) {
		EnemiesCoverPointsManager.instance.allPoints.Add(new CoverPoint { firingPoint = Place("Firing point", firingPoint).transform, safePoint = Place("Safe point", safePoint).transform });
	}

	// EnemyAttack destroys the parent of the collider named Cube.
	public static GameObject Box(Vector3 position) {
		GameObject box = Place("Box", position);
		Child("Cube", box).AddComponent<Collider>();
		return box;
	}

	// The level's managers and the HUD's kill counter, whose Text it returns.
	public static Text Managers() {
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<GameManager>();
		managers.AddComponent<PlaySound>();
		managers.AddComponent<EnemiesCoverPointsManager>();
		Text hud = new GameObject("HUD").AddComponent<Text>();
		hud.gameObject.AddComponent<EnemyText>().Totl_enemy = hud;
		return hud;
	}

	static GameObject Place(string name, Vector3 position) {
		GameObject obj = new GameObject(name);
		obj.transform.position = position;
		return obj;
	}

	static GameObject Child(string name, GameObject parent) {
		GameObject child = Place(name, parent.transform.position);
		child.transform.parent = parent.transform;
		return child;
	}
}
