/*
 * Lowers hit points, mirrors them truncated into GameManager and flags death at zero or below.
 */
using UnityEngine;

public class FPSPlayer : MonoBehaviour {

		public float hitPoints = 100.0f;

		public void ApplyDamage(float damage){
			hitPoints -= damage;
			GameManager._playerHealth = (int)hitPoints;
			if(hitPoints <= 0)
				GameManager._playerdie = true;
		}
}
