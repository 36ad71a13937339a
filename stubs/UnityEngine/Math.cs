// Stand-in for the Unity engine: vectors, rotations and the math helpers the game calls.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x=x; this.y=y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x=x; this.y=y; this.z=z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x*d, a.y*d, a.z*d); }
		public float magnitude { get { return MathF.Sqrt(x*x+y*y+z*z); } }
		public Vector3 normalized { get { return magnitude>0 ? this*(1/magnitude) : this; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a-b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x*b.x+a.y*b.y+a.z*b.z; }
		static Vector3 cross(Vector3 a, Vector3 b) { return new Vector3(a.y*b.z-a.z*b.y, a.z*b.x-a.x*b.z, a.x*b.y-a.y*b.x); }
		public override string ToString() { return $"({x:F3}, {y:F3}, {z:F3})"; }

		// v turned by q: v + 2w(u x v) + 2u x (u x v).
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u=new Vector3(q.x, q.y, q.z);
			var t=cross(u, v)*2;
			return v+t*q.w+cross(u, t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x=x; this.y=y; this.z=z; this.w=w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Faces forward with the world's up kept up: a turn about y, then a tilt about x.
		public static Quaternion LookRotation(Vector3 forward) {
			var f=forward.normalized;
			float yaw=MathF.Atan2(f.x, f.z)/2, pitch=-MathF.Asin(f.y)/2;
			float sy=MathF.Sin(yaw), cy=MathF.Cos(yaw), sp=MathF.Sin(pitch), cp=MathF.Cos(pitch);
			return new Quaternion(cy*sp, sy*cp, -sy*sp, cy*cp);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t=Math.Clamp(t, 0f, 1f);
			float d=a.x*b.x+a.y*b.y+a.z*b.z+a.w*b.w, s=1;
			if(d<0){ d=-d; s=-1; }
			float wa=1-t, wb=t;
			if(d<0.9995f){
				float th=MathF.Acos(d);
				wa=MathF.Sin(wa*th)/MathF.Sin(th);
				wb=MathF.Sin(wb*th)/MathF.Sin(th);
			}
			wb*=s;
			var q=new Quaternion(wa*a.x+wb*b.x, wa*a.y+wb*b.y, wa*a.z+wb*b.z, wa*a.w+wb*b.w);
			float n=MathF.Sqrt(q.x*q.x+q.y*q.y+q.z*q.z+q.w*q.w);
			return new Quaternion(q.x/n, q.y/n, q.z/n, q.w/n);
		}
	}

	public static class Mathf {
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
	}

	public static class Random {
		static System.Random random=new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min+(float)random.NextDouble()*(max-min); }
	}

	public static class Time {
		/// <summary>
		/// A plain field that the stub's frame sets, while Unity's deltaTime is read-only.
		/// </summary>
		public static float deltaTime;
		public static float timeScale=1f;
	}
}
