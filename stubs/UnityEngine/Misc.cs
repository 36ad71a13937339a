// Stand-in for the Unity engine: logging, PlayerPrefs, sound, camera, input and physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	// Ints kept in a small file of key=value lines, so a best score outlives the run.
	public static class PlayerPrefs {
		public static string path=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

		static Dictionary<string, int> read() {
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}
		public static int GetInt(string key) { return read().GetValueOrDefault(key); }
		public static void SetInt(string key, int value) {
			var prefs=read();
			prefs[key]=value;
			File.WriteAllLines(path, prefs.Select(p => p.Key+"="+p.Value));
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}

	public class SerializeField : Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds=seconds; }
	}

	public class Canvas : Component { }

	public class AudioSource : Component {
		public void Play() { Debug.Log("sound played: "+name); }
	}

	public static class Screen {
		public static int width=1080, height=1920;
	}

	public static class Input {
		internal static bool down;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) { return button==0 && down; }
		// The host's click: the button is down for the next frame.
		public static void Click(Vector3 position) { mousePosition=position; down=true; }
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	// Host-added: a box of size round the object's position, so a ray can pick it.
	public class BoxCollider : Component {
		public Vector3 size=new Vector3(1, 1, 1);
	}

	// Orthographic: a screen point maps onto the plane through the camera, and the ray runs along its facing.
	public class Camera : Component {
		public float orthographicSize=5f;
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		Vector3 right { get { return transform.rotation*new Vector3(1, 0, 0); } }
		Vector3 up { get { return transform.rotation*new Vector3(0, 1, 0); } }
		float unit { get { return orthographicSize*2/Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p) {
			var origin=transform.position+right*((p.x-Screen.width/2f)*unit)+up*((p.y-Screen.height/2f)*unit);
			return new Ray { origin=origin, direction=transform.rotation*new Vector3(0, 0, 1) };
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			var d=p-transform.position;
			return new Vector3(Vector3.Dot(d, right)/unit+Screen.width/2f, Vector3.Dot(d, up)/unit+Screen.height/2f, 0);
		}
	}

	public static class Physics {
		// The nearest active box that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo=new RaycastHit();
			float best=maxDistance;
			foreach(var box in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(b => b!=null)){
				float near=0, far=best;
				var c=box.transform.position;
				float[] o={ ray.origin.x-c.x, ray.origin.y-c.y, ray.origin.z-c.z }, d={ ray.direction.x, ray.direction.y, ray.direction.z }, h={ box.size.x/2, box.size.y/2, box.size.z/2 };
				for(int i=0; i<3; i++){
					if(Math.Abs(d[i])<1e-6f){
						if(Math.Abs(o[i])>h[i]){ far=-1; }
						continue;
					}
					float t1=(-h[i]-o[i])/d[i], t2=(h[i]-o[i])/d[i];
					near=Math.Max(near, Math.Min(t1, t2));
					far=Math.Min(far, Math.Max(t1, t2));
				}
				if(near<=far){
					best=near;
					hitInfo.transform=box.transform;
				}
			}
			return hitInfo.transform!=null;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text="";
	}
	public class Image : Component { }
	public class RawImage : Component { }
}
