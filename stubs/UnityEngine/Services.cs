// Stand-in for the Unity engine's WWW and for the Unity Ads service: a real HTTP GET, and a test ad that plays at once.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
	// Goes through .NET's HttpClient, so the http_proxy setting (or HttpClient.DefaultProxy) decides where it goes.
	public class WWW {
		readonly Task<string> request;
		public WWW(string url) { request=get(url); }
		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? request.Result : null; } }
		// The request's HttpClient goes once the request ends, so nothing is left to let go here.
		public void Dispose() { }

		static async Task<string> get(string url) {
			try{
				using var client=new HttpClient { Timeout=TimeSpan.FromSeconds(10) };
				(await client.GetAsync(url)).EnsureSuccessStatusCode();
				return null;
			}catch(Exception e){
				return e.Message;
			}
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized=true; }
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show(string placementId, ShowOptions options) {
			isShowing=true;
			Debug.Log("test ad played");
			isShowing=false;
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
