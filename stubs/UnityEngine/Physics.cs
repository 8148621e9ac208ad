// A stand-in for the Unity engine, not the engine: sphere colliders, rays, the navigation agent, and the plain
// types of sound, particles and the HUD.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// A sphere of radius around its transform's position.
	public class Collider : Component {
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point, normal;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		// The nearest collider that the ray enters within maxDistance; one it starts inside is passed.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders(layerMask)) {
				Vector3 toCentre = c.transform.position - origin;
				float along = Vector3.Dot(toCentre, dir), miss = Vector3.Dot(toCentre, toCentre) - along * along;
				if (toCentre.magnitude <= c.radius || along < 0 || miss > c.radius * c.radius) continue;
				float enter = along - MathF.Sqrt(c.radius * c.radius - miss);
				if (enter <= maxDistance && (!hitInfo.collider || enter < Vector3.Distance(origin, hitInfo.point))) {
					hitInfo.collider = c;
					hitInfo.point = origin + dir * enter;
					hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
				}
			}
			return hitInfo.collider;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			return Colliders(layerMask).FindAll(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
		}

		// Enabled colliders of active objects on a layer in the mask.
		static List<Collider> Colliders(int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (GameObject g in Engine.objects)
				if (g.activeSelf && (layerMask & 1 << g.layer) != 0)
					foreach (Component c in g.components)
						if (c is Collider collider && collider.enabled) found.Add(collider);
			return found;
		}
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
	}

	// Walks straight toward its destination on the ground plane and faces where it goes.
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		public float stoppingDistance;
		public Vector3 velocity;
		Vector3 target;
		bool hasPath, stopped;

		public Vector3 destination {
			get { return target; }
			set { target = value; hasPath = true; stopped = false; }
		}

		public bool SetDestination(Vector3 target) { destination = target; return true; }

		public float remainingDistance { get { return hasPath ? Flat().magnitude : float.PositiveInfinity; } }

		// Halts until the next destination is set.
		public void Stop() { stopped = true; }

		Vector3 Flat() {
			Vector3 d = target - transform.position;
			d.y = 0;
			return d;
		}

		internal void Move(float deltaTime) {
			Vector3 d = Flat();
			velocity = new Vector3();
			if (!hasPath || stopped || d.magnitude <= stoppingDistance) return;
			velocity = d.normalized * speed;
			transform.position = transform.position + d.normalized * Math.Min(speed * deltaTime, d.magnitude);
			transform.rotation = Quaternion.LookRotation(d);
		}
	}

	public class ParticleEmitter : Component {}

	public class AudioClip : Object {}

	public class AudioSource {
		// There is no sound device: the clip's name and position are printed.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name + " at " + position);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
