// Stand-in for the Unity engine: objects, components and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName=value; } }

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			var copy=Instantiate(original, original.root().transform.localPosition, original.root().transform.rotation);
			copy.root().transform.parent=parent;
			return copy;
		}

		// Copies the original's GameObject with its children and components; references into the copied tree point at the copy.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var map=new Dictionary<Object, Object>();
			var go=copyTree(original.root(), null, map);
			go.name=original.root().name+"(Clone)";
			foreach(var pair in map){
				for(var t=pair.Key.GetType(); t!=typeof(MonoBehaviour) && t!=typeof(Component) && t!=typeof(GameObject) && t!=typeof(Transform); t=t.BaseType){
					foreach(var f in t.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly)){
						var v=f.GetValue(pair.Key);
						f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
					}
				}
			}
			go.transform.position=position;
			go.transform.rotation=rotation;
			foreach(var b in go.GetComponentsInChildren<MonoBehaviour>()){
				b.call("Awake");
			}
			return (T)map[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go=new GameObject(source.name);
			go.SetActive(source.activeSelf);
			go.transform.parent=parent;
			go.transform.localPosition=source.transform.localPosition;
			go.transform.rotation=source.transform.rotation;
			map[source]=go;
			map[source.transform]=go.transform;
			foreach(var c in source.components){
				var cc=(Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject=go;
				go.components.Add(cc);
				map[c]=cc;
			}
			foreach(var child in source.transform.children.ToList()){
				copyTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		GameObject root() { return this as GameObject ?? ((Component)this).gameObject; }

		public static void DontDestroyOnLoad(Object target) { target.root().kept=true; }

		public static T FindObjectOfType<T>() where T : class {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		public readonly Transform transform;
		internal List<Component> components=new List<Component>();
		internal bool kept;
		bool active=true;

		public GameObject(string name) {
			this.name=name;
			transform=new Transform { gameObject=this };
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag: no OnEnable, OnDisable or Awake runs, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active=value; }
		/// <summary>
		/// No Awake runs here; the host's frame calls it after a scene build, while Unity calls it
		/// inside AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c=new T { gameObject=this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		// Self first, then the active children in order.
		public IEnumerable<T> GetComponentsInChildren<T>() where T : class {
			return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name=value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>().FirstOrDefault(); }
		public T GetComponentInParent<T>() where T : class {
			for(var t=transform; t!=null; t=t.parent){
				var c=t.GetComponent<T>();
				if(c!=null){ return c; }
			}
			return null;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		public List<Transform> children=new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation=Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			// Keeps the local position, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position.
			set {
				parentTransform?.children.Remove(this);
				parentTransform=value;
				value?.children.Add(this);
			}
		}
		public Vector3 position {
			// Adds only the parent's position, and rotation stays as set, whereas Unity applies
			// the parent's rotation and scale.
			get { return parent==null ? localPosition : parent.position+localPosition; }
			set { localPosition=parent==null ? value : value-parent.position; }
		}
		public void SetParent(Transform p) {
			var world=position;
			parent=p;
			position=world;
		}
		public void SetAsLastSibling() {
			parent.children.Remove(this);
			parent.children.Add(this);
		}
	}
}
