// Stand-in for the Unity engine's player loop (the host): it holds the scene, registers levels and
// prefabs, and steps frames as Unity does for these scripts. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static Action<string> onSound = delegate {};
		public static Action<string> onLevel = delegate {};
		public static bool quit;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool makingPrefab;
		internal static string pendingLevel;
		internal static List<(GameObject, float)> destroys = new List<(GameObject, float)>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resume;
			public int frame;
		}

		public static IEnumerable<GameObject> objects { get { return scene; } }

		public static void RegisterLevel(string name, Action build){
			levels[name] = build;
		}

		// The objects that build makes are kept out of the scene: a prefab is never updated nor found.
		public static void RegisterPrefab(string name, Func<GameObject> build){
			makingPrefab = true;
			try { prefabs[name] = build(); } finally { makingPrefab = false; }
		}

		// Empties the scene and builds the level registered under name.
		public static void LoadLevel(string name){
			foreach(GameObject g in scene) g.destroyed = true;
			scene.Clear();
			routines.Clear();
			touching.Clear();
			destroys.Clear();
			pendingLevel = null;
			levels[name]();
			onLevel(name);
		}

		public static void Run(float seconds){
			for(int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && !quit; n--) Step();
		}

		public static void Step(){
			frame++;
			Time.time = frame * Time.deltaTime;
			Input.NextFrame();
			var all = new List<Component>();
			foreach(GameObject g in scene.ToArray()){
				if(g.activeInHierarchy) all.AddRange(g.components);
			}
			foreach(Component c in all){
				if(!c.started && c.gameObject.activeInHierarchy){
					c.started = true;
					Call(c, "Start");
				}
			}
			Each(all, "Update");
			foreach(Routine r in routines.ToArray()){
				if(!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if(r.frame < frame && Time.time >= r.resume) Resume(r);
			}
			Each(all, "LateUpdate");
			foreach(Component c in all){
				if(c is Rigidbody body && c.gameObject.activeInHierarchy) c.transform.position += body.velocity * Time.deltaTime;
			}
			Triggers();
			foreach(var d in destroys.ToArray()){
				if(d.Item2 <= Time.time){
					destroys.Remove(d);
					d.Item1.transform.parent = null;
					Remove(d.Item1);
				}
			}
			if(pendingLevel != null) LoadLevel(pendingLevel);
		}

		static void Each(List<Component> all, string method){
			foreach(Component c in all){
				if(c.started && c.gameObject.activeInHierarchy) Call(c, method);
			}
		}

		static void Remove(GameObject g){
			g.destroyed = true;
			scene.Remove(g);
			foreach(Transform child in g.transform.children) Remove(child.gameObject);
		}

		// Calls a script's method by name, public or private, as Unity does; a script's exception is
		// written to standard error and the frame goes on.
		internal static void Call(Component c, string method, params object[] args){
			if(!methods.TryGetValue((c.GetType(), method), out MethodInfo m)){
				m = methods[(c.GetType(), method)] = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try { m?.Invoke(c, args); } catch(TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		internal static void Resume(Routine r){
			routines.Remove(r);
			try {
				if(!r.routine.MoveNext()) return;
			} catch(Exception e) {
				Console.Error.WriteLine(e);
				return;
			}
			var wait = r.routine.Current as WaitForSeconds;
			r.resume = wait == null ? 0 : Time.time + wait.seconds;
			r.frame = frame;
			routines.Add(r);
		}

		// OnTriggerEnter goes to the scripts on both objects when a trigger begins to overlap a collider.
		static void Triggers(){
			List<Collider> colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < colliders.Count; i++){
				for(int j = i + 1; j < colliders.Count; j++){
					Collider a = colliders[i], b = colliders[j];
					if(!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if(touching.Contains((a, b))) continue;
					Send(a, b);
					Send(b, a);
				}
			}
			touching = now;
		}

		// The colliders of the active objects, in the scene's order.
		internal static List<Collider> Colliders(){
			var colliders = new List<Collider>();
			foreach(GameObject g in scene){
				Collider c = g.GetComponent<Collider>();
				if(c != null && g.activeInHierarchy) colliders.Add(c);
			}
			return colliders;
		}

		static void Send(Collider to, Collider other){
			foreach(Component c in to.gameObject.components.ToArray()){
				if(to.gameObject.activeInHierarchy) Call(c, "OnTriggerEnter", other);
			}
		}
	}
}
