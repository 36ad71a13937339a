// Stand-in for the Unity engine: MonoBehaviour's calls, Invoke, coroutines and the frame the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool started;

		MethodInfo method(string name) { return GetType().GetMethod(name, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic); }
		internal object call(string name) { return method(name)?.Invoke(this, null); }

		// As the engine does, a name with no method is logged, not thrown.
		public void Invoke(string methodName, float time) {
			if(method(methodName)==null){
				Debug.Log("Trying to Invoke method: "+GetType().Name+"."+methodName+" couldn't be called.");
				return;
			}
			float at=Engine.time+time;
			Engine.waits.Add(new Engine.Wait { owner=this, method=methodName, due=() => Engine.time>=at });
		}
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)call(methodName)); }
		public void StartCoroutine(IEnumerator routine) { Engine.step(new Engine.Wait { owner=this, routine=routine }); }
		public static void print(object message) { Debug.Log(message); }
	}

	public static class Engine {
		internal class Wait {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public Func<bool> due;
		}
		public static List<GameObject> objects=new List<GameObject>();
		public static Action<int> build;
		internal static List<Wait> waits=new List<Wait>();
		internal static float time;
		internal static int frame, load=-1;

		// Runs a routine to its next yield, then waits for what it yielded.
		internal static void step(Wait w) {
			if(!w.routine.MoveNext()){ return; }
			var y=w.routine.Current;
			float at=time;
			int f=frame;
			w.due=() => y is WWW www ? www.isDone : y is WaitForSeconds s ? time>=at+s.seconds : frame>f;
			waits.Add(w);
		}

		// One frame of dt seconds: due Invokes and coroutines, Start, Update, then a scene load if one was asked for.
		public static void Frame(float dt) {
			frame++;
			Time.deltaTime=dt*Time.timeScale;
			time+=Time.deltaTime;
			foreach(var w in waits.ToList().Where(w => w.due())){
				waits.Remove(w);
				if(w.method!=null){ w.owner.call(w.method); }else{ step(w); }
			}
			var live=objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach(var b in live.Where(b => !b.started)){
				b.started=true;
				b.call("Start");
			}
			foreach(var b in live){ b.call("Update"); }
			Input.down=false;
			if(load>=0){
				int i=load, n;
				load=-1;
				objects.RemoveAll(o => !kept(o));
				waits.RemoveAll(w => !kept(w.owner.gameObject));
				n=objects.Count;
				build(i);
				foreach(var b in objects.Skip(n).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList()){ b.call("Awake"); }
			}
		}

		static bool kept(GameObject o) { return o.kept || o.transform.parent!=null && kept(o.transform.parent.gameObject); }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) { Engine.load=sceneBuildIndex; }
	}
}
