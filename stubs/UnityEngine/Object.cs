// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Transform, MonoBehaviour):
// only what src/ and the host's scenes call. Host.cs runs them as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy(Object obj, float t = 0){
			// The cast means destroying a component throws InvalidCastException here, unlike
			// Unity, which removes the component.
			Host.destroys.Add(((GameObject)obj, Time.time + t));
		}

		// Clones a GameObject with its children and components, points the clone's references at the
		// clones, and wakes it.
		public static Object Instantiate(Object original){
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone((GameObject)original, null, map);
			// Every field of a cloned script keeps its value, private ones included, and only
			// fields holding an Object or an array of them are remapped. Unity, by contrast,
			// copies only serialized fields and also remaps references inside lists.
			foreach(Object o in map.Values){
				if(!(o is MonoBehaviour)) continue;
				for(Type t = o.GetType(); t != typeof(MonoBehaviour); t = t.BaseType){
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
						object v = f.GetValue(o);
						if(v is Object r && map.TryGetValue(r, out Object n)){
							f.SetValue(o, n);
						}else if(v is Object[] a){
							var b = (Object[])a.Clone();
							for(int i = 0; i < b.Length; i++){
								if(b[i] != null && map.TryGetValue(b[i], out Object m)) b[i] = m;
							}
							f.SetValue(o, b);
						}
					}
				}
			}
			copy.Wake();
			return copy;
		}

		static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map){
			var c = new GameObject(g.name){tag = g.tag, active = g.active};
			c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.eulerAngles = g.transform.eulerAngles;
			c.transform.localScale = g.transform.localScale;
			map[g] = c;
			map[g.transform] = c.transform;
			foreach(Component k in g.components){
				if(k is Transform) continue;
				var n = (Component)k.MemberwiseClone();
				n.gameObject = c;
				n.awoken = n.started = false;
				c.components.Add(n);
				map[k] = n;
			}
			foreach(Transform child in g.transform.children) Clone(child.gameObject, c.transform, map);
			return c;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, destroyed, prefab = Host.makingPrefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = new Transform{gameObject = this};
			components.Add(transform);
			if(!prefab) Host.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value){
			active = value;
			Wake();
		}

		// Awake runs once for each component of an object that is active in the scene.
		internal void Wake(){
			if(!activeInHierarchy) return;
			foreach(Component c in components.ToArray()){
				if(!c.awoken){
					c.awoken = true;
					Host.Call(c, "Awake");
				}
			}
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Wake();
		}

		public T AddComponent<T>() where T : Component, new(){
			var c = new T{gameObject = this};
			components.Add(c);
			Wake();
			return c;
		}

		public T GetComponent<T>(){
			foreach(Component c in components){
				if(c is T t) return t;
			}
			return default(T);
		}

		public static GameObject Find(string name){
			return Host.scene.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return Host.scene.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag){
			return Host.scene.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	// A child's position is its parent's plus its localPosition; rotation and scale don't pass down.
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class MonoBehaviour : Component {
		// Runs the routine to its first yield now; Host.Step resumes it.
		public void StartCoroutine(IEnumerator routine){
			// Unlike Unity, this returns no Coroutine, so the caller gets no handle for the
			// routine.
			Host.Resume(new Host.Routine{owner = this, routine = routine});
		}
	}
}
