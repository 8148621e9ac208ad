// A stand-in for the Unity engine, not the engine: the host's frame loop, which the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(double at, int frame, Action act)> pending = new List<(double, int, Action)>();
		static double now;
		static int frame;

		// One frame: Start on new behaviours, Update on the enabled ones of active objects, then the
		// due coroutines, Invokes and Destroys, then the agents move.
		public static void Step(float deltaTime) {
			frame++;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;
			MonoBehaviour[] live = behaviours.FindAll(b => b.enabled && b.gameObject.activeSelf).ToArray();
			foreach (MonoBehaviour b in live)
				if (!b.started && b) {
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in live)
				if (b) Call(b, "Update", null);
			foreach (var p in pending.ToArray())
				if (p.frame <= frame && p.at <= now + 1e-6) {
					pending.Remove(p);
					p.act();
				}
			foreach (GameObject g in objects.ToArray())
				if (g.activeSelf && g.GetComponent<NavMeshAgent>() is NavMeshAgent agent)
					agent.Move(deltaTime);
		}

		// Empties the world, for tests.
		public static void Clear() {
			objects.Clear();
			behaviours.Clear();
			pending.Clear();
			now = frame = 0;
			Time.time = 0;
			Debug.last = null;
		}

		internal static void Later(float seconds, Action act, int minFrame = -1) {
			pending.Add((now + seconds, minFrame < 0 ? frame : minFrame, act));
		}

		// Runs a coroutine up to its next yield; it resumes after a WaitForSeconds, or next frame.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (owner && routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Later(wait != null ? wait.seconds : 0, () => Resume(owner, routine), frame + 1);
			}
		}

		// Messages are found by name, public or not, with or without their one parameter.
		internal static object Call(object target, string name, object value) {
			MethodInfo m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			ParameterInfo[] p = m.GetParameters();
			return m.Invoke(target, p.Length == 0 ? null : new[] { value == null ? Type.Missing : Convert.ChangeType(value, p[0].ParameterType) });
		}

		// A destroyed object takes its components and children with it.
		internal static void Remove(GameObject g) {
			if (!objects.Remove(g)) return;
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			behaviours.RemoveAll(b => b.gameObject == g);
			foreach (GameObject child in objects.FindAll(o => o.transform.parent == g.transform))
				Remove(child);
		}
	}
}
