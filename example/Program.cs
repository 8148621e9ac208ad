/*
 * Assembles one scripted level through Level and runs it for 42 simulated seconds in 0.02 s
 * frames, 50 to a second. Each frame the player is moved by hand. Fixed frames play the player's
 * actions: killing Enemy A, a tracer hit on Enemy B and A's respawn. Once a second a status line
 * prints both enemies, the player's hit points, the box and the HUD text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Builds one level and runs it at a fixed step, playing only the player's side.
class Program {

	static void Main() {
		// Managers come first because Level.Cover reads EnemiesCoverPointsManager.instance, which
		// that component's Awake sets.
		Text hud = Level.Managers();
		GameObject player = Level.Player(new Vector3(0, 1, 30));
		GameObject a = Level.Enemy("Enemy A", new Vector3(0, 0, 0), new Vector3(0, 0, 4), new Vector3(0, 0, -4));
		GameObject b = Level.Enemy("Enemy B", new Vector3(10, 0, -6));
		b.transform.eulerAngles = new Vector3(0, 180, 0);// looks away, so only the alarm wakes it
		// The chained assignment gives B a three-round clip that also starts full.
		b.GetComponent<EnemyAttack>().bulletsLeft = b.GetComponent<EnemyAttack>().bulletsPerClip = 3;
		a.GetComponent<EnemyAttack>().damage = b.GetComponent<EnemyAttack>().damage = 2;
		Level.Cover(new Vector3(-4, 0, 6), new Vector3(-6, 0, 3));
		Level.Cover(new Vector3(5, 0, 5), new Vector3(7, 0, 2));
		GameObject box = Level.Box(new Vector3(2.5f, 1.5f, 8.6f));// in B's line of fire

		// 50 × 42 = 2100 frames, and each event below fires on the frame that ends its whole
		// second, e.g. frame 1900 is t = 38 s. At 0.04 a frame the player covers the 18 units from
		// z 30 to z 12 in about 450 frames, 9 s.
		for (int frame = 1; frame <= 50 * 42; frame++) {
			// The player walks in from z 30 and stands at z 12.
			if (player.transform.position.z > 12)
				player.transform.position = player.transform.position + new Vector3(0, 0, -2 * 0.02f);
			Engine.Step(0.02f);
			if (frame == 50 * 38) {
				Console.WriteLine("-- the player's gun kills Enemy A");
				a.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
				GameObject weapon = GameObject.FindGameObjectWithTag("Weapon");
				Console.WriteLine("dropped " + weapon.name + " at " + weapon.transform.position + " pushed at " + weapon.GetComponent<Rigidbody>().velocity + "; its cover point occupied: " + EnemiesCoverPointsManager.instance.allPoints[0].occupied);
			}
			if (frame == 50 * 40) {
				Console.WriteLine("-- a tracer particle hits Enemy B");
				b.SendMessage("OnParticleCollision", null, SendMessageOptions.DontRequireReceiver);
			}
			if (frame == 50 * 42) {
				Console.WriteLine("-- Enemy A respawns");
				// Respawn takes both calls in this order, as in the tests.
				a.GetComponent<EnemyAI>().SetUpRespawn();
				a.GetComponent<EnemyAI>().UpdateRespawn();
			}
			// frame / 50 gives whole seconds, and box tests false once it is destroyed.
			if (frame % 50 == 0)
				Console.WriteLine("t=" + frame / 50 + "s " + Report(a) + Report(b) + "| player " + player.GetComponent<FPSPlayer>().hitPoints + " | box " + (box ? "standing" : "destroyed") + " | HUD " + hud.text);
		}
	}

	static string Report(GameObject enemy) {
		return "| " + enemy.name + " " + enemy.transform.position + (enemy.GetComponent<EnemyAI>().amIActive() ? " active " : " inactive ") + enemy.GetComponent<EnemyCover>().coverStatus + " " + enemy.GetComponent<AnimationController>().currentAnimation + " bullets " + enemy.GetComponent<EnemyAttack>().bulletsLeft + " ";
	}
}
