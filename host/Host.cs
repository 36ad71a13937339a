// The start: does the engine's part. Builds the scenes as the editor would and wires them, runs frames in
// real time, turns typed names into the clicks of the scenes' buttons and prints what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Index of the scene that build made last: 0 the menu, 1 the game, any other value the table.
	/// Click and Show treat scene 2 apart.
	/// </summary>
	public static int scene;
	/// <summary>
	/// Only Main sets real, which makes Run sleep and print. build sets loaded, so that Run follows
	/// the loading frame with one more.
	/// </summary>
	static bool real, loaded;
	/// <summary>
	/// RawImage of each game prefab, made on the first game build and reused after that, since
	/// their holder survives loads.
	/// </summary>
	static RawImage[] cards;
	/// <summary>
	/// The current scene's clickable objects, each with what a click does. build empties the list
	/// before each scene, so only the new scene's buttons can match.
	/// </summary>
	static List<(GameObject go, Action click)> buttons=new List<(GameObject, Action)>();

	static GameObject make(string name, GameObject parent=null, bool active=true) {
		var go=new GameObject(name);
		go.transform.parent=parent?.transform;
		go.SetActive(active);
		return go;
	}
	static Text text(string name, string s, GameObject parent) {
		var t=make(name, parent).AddComponent<Text>();
		t.text=s;
		return t;
	}
	static void button(string name, GameObject parent, Action click) {
		buttons.Add((make(name, parent), click));
	}
	// Card prefabs: values 1 to 6, four of each, under an inactive holder kept across scene loads.
	static GameObject[] prefabs(Func<int, GameObject> card) {
		var holder=make("Prefabs", null, false);
		UnityEngine.Object.DontDestroyOnLoad(holder);
		return Enumerable.Range(0, 24).Select(i => {
			var go=card(i%6+1);
			go.transform.parent=holder.transform;
			return go;
		}).ToArray();
	}

	/// <summary>
	/// Called through Engine.build by the frame that carries out a LoadScene, after the objects
	/// that are not kept have been dropped.
	/// </summary>
	static void build(int i) {
		scene=i;
		loaded=true;
		buttons.Clear();
		if(i==0){ menu(); }else if(i==1){ game(); }else{ table(); }
	}

	static void menu() {
		var go=make("Menu");
		var st=go.AddComponent<StartEngine>();
		st.ad=go.AddComponent<AdManager>();
		go.AddComponent<AudioSource>();
		st.title=text("Title", "Pick a difficulty", go);
		st.tutorial=make("Tutorial", go, false);
		text("HowTo", "Draw a card from the deck and place it on a green marker; every column must reach the target.", st.tutorial);
		button("Easy", go, st.startEasy);
		button("Normal", go, st.startNormal);
		button("Hard", go, st.startHard);
		button("Extreme", go, st.startExt);
		button("HowToPlay", go, st.clickTut);
	}

	static void game() {
		// ??= makes the 24 card prefabs only once. Later game loads reuse them because the holder
		// made by prefabs is kept across loads.
		cards??=prefabs(v => {
			var go=make("Card"+v);
			go.AddComponent<Card>().value=v;
			go.AddComponent<RawImage>();
			return go;
		}).Select(go => go.GetComponent<RawImage>()).ToArray();
		var canvas=make("Canvas");
		var ui=canvas.AddComponent<UIManager>();
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<AudioSource>();
		ui.cards=cards;
		// Slot 0 is where the drawn card goes, and slots 1 to 6 are the columns.
		ui.positions=new Transform[7];
		ui.positions[0]=make("DrawSpot", canvas).transform;
		for(int i=1; i<=6; i++){
			var column=make("Column"+i, canvas);
			var pm=column.AddComponent<PositionManager>();
			pm.ui=ui;
			// The score text sits under a badge that starts hidden.
			pm.score=text("Score"+i, "", make("Badge"+i, column, false));
			var marker=make("Place"+i, column);
			pm.placeImage=marker.AddComponent<Image>();
			// The marker itself is the button, named Place1 to Place6, and its click goes to the
			// Placer on it.
			buttons.Add((marker, marker.AddComponent<Placer>().click));
			ui.positions[i]=column.transform;
		}
		button("Deck", canvas, ui.drawCard);
		ui.lost=panel("Lost", "No column can take this card", canvas, ui);
		ui.won=panel("Won", "All columns reached the target", canvas, ui);
		ui.havai=make("Fireworks", canvas);
		ui.havai.AddComponent<AudioSource>();
		ui.won.AddComponent<AudioSource>();
		var hint=make("Hint0", canvas);
		hint.AddComponent<TutorialScore>();
		text("HintText", "", hint);
		ui.tutorials=new[] { hint, make("Hint1", canvas) };
		text("HintText", "Tap a green marker to place the card", ui.tutorials[1]);
		ui.score=make("Score", canvas).AddComponent<Score>();
		ui.score.go=make("ScorePanel", ui.score.gameObject, false);
		ui.score.tbest=text("Best", "", ui.score.go);
		ui.score.tcurrent=text("Current", "", ui.score.go);
		ui.score.ttime=text("Time", "", ui.score.go);
		ui.timer=make("Timer", canvas).AddComponent<Timer>();
		text("Seconds", "", ui.timer.gameObject);
		ui.loading=make("Loading", canvas, false);
		text("LoadingText", "Loading...", ui.loading);
		var settings=make("Settings", canvas).AddComponent<Settings>();
		// The Settings object is both a button and the parent of the menu it opens.
		buttons.Add((settings.gameObject, settings.tik));
		settings.ui=ui;
		settings.govde=make("SettingsMenu", settings.gameObject);
		button("NewGame", settings.govde, settings.newGame);
		button("Restart", settings.govde, settings.restart);
	}

	static GameObject panel(string name, string message, GameObject parent, UIManager ui) {
		var go=make(name, parent);
		text("Message", message, go);
		button("NewGame", go, ui.newGame);
		button("Restart", go, ui.restart);
		return go;
	}

	static void table() {
		var camera=make("Camera").AddComponent<Camera>();
		// With size 10 and a screen 1920 pixels high, one pixel covers 20/1920 of a world unit.
		camera.orthographicSize=10;
		camera.transform.position=new Vector3(0, 20, 0);
		camera.transform.rotation=new Quaternion(0.7071068f, 0, 0, 0.7071068f);	// looks down, +z up the screen
		box(make("DrawCards"), new Vector3(-4, 0, 8), new Vector3(2, 0.5f, 3));
		var engine=make("GameEngine").AddComponent<GameEngine>();
		engine.spots=Enumerable.Range(0, 11).Select(i => make("Spot"+i)).ToArray();
		// Two rows of five, x from -4 to 4 in steps of 2, the first row at z 4 and the second at z
		// 1. Spot 10 sits beside the deck box.
		for(int i=0; i<10; i++){ engine.spots[i].transform.position=new Vector3(-4+i%5*2, 0, 4-i/5*3); }
		engine.spots[10].transform.position=new Vector3(4, 0, 8);
		engine.cards=prefabs(v => box(make("Card"+v), new Vector3(), new Vector3(1.2f, 0.1f, 1.8f)));
		make("Wanderer").AddComponent<RandomMove>().transform.position=new Vector3(0, 0, -6);
	}

	/// <summary>
	/// The collider lets Physics.Raycast find the object from a click.
	/// </summary>
	static GameObject box(GameObject go, Vector3 position, Vector3 size) {
		go.transform.position=position;
		go.AddComponent<BoxCollider>().size=size;
		return go;
	}

	/// <summary>
	/// The build hook must be set before the frame that uses it. LoadScene only records the scene
	/// index, and Run(0) gives the frame that builds it.
	/// </summary>
	public static void Open(int i) {
		Engine.build=build;
		SceneManager.LoadScene(i);
		Run(0);
	}

	// A button's click if one of that name shows; in scene 2 a mouse click at the topmost shown object of that name, the newest of equals.
	public static bool Click(string name) {
		// A default tuple has a null click, so the null test tells whether a shown button matched.
		// The click runs at once, with no frame.
		var b=buttons.FirstOrDefault(b => b.go.name==name && b.go.activeInHierarchy);
		if(b.click!=null){
			b.click();
			return true;
		}
		var go=Engine.objects.Where(o => o.name==name && o.activeInHierarchy).OrderBy(o => o.transform.position.y).LastOrDefault();
		if(scene!=2 || go==null){ return false; }
		// Input.Click holds the button down only for the next frame, so Run(0) gives the frame
		// whose Update sees the press.
		Input.Click(Camera.main.WorldToScreenPoint(go.transform.position));
		Run(0);
		return true;
	}

	// Frames of 0.05 s, in real time when played; a scene load is followed by a frame that starts its objects.
	public static void Run(float seconds) {
		// Runs (int)(seconds/0.05+0.5)+1 frames, the first with no time. Run(0) is one still
		// frame, Run(0.05) is a still frame then one of 0.05 s, and Run(2.3) is a still frame then
		// 46 frames.
		for(int i=0; i<=(int)(seconds/0.05f+0.5f); i++){
			if(real && i>0){ Thread.Sleep(50); }
			Engine.Frame(i>0 ? 0.05f : 0);
			if(loaded){
				loaded=false;
				Engine.Frame(0);
				// Only a played run prints the new scene here; tests read the screen with Show.
				if(real){ Console.Write(Show()); }
			}
		}
	}

	public static string Show() {
		var s=new StringBuilder("== scene "+scene+" ==\n");
		void walk(Transform t, string indent) {
			var go=t.gameObject;
			// An inactive object hides its whole subtree, as activeInHierarchy would.
			if(!go.activeSelf){ return; }
			var text=go.GetComponent<Text>();
			var card=go.GetComponent<Card>();
			// Each line gives the name, any text, a card's value in brackets and, in the table
			// scene, the world position.
			s.Append(indent+go.name+(text!=null ? ": "+text.text : "")+(card!=null ? " ["+card.value+"]" : "")+(scene==2 ? " at "+t.position : "")+"\n");
			foreach(var c in t.children){ walk(c, indent+"  "); }
		}
		// Only root objects start a walk, and children come through their parents. ToList takes a
		// copy of the object list first.
		foreach(var o in Engine.objects.Where(o => o.transform.parent==null).ToList()){ walk(o.transform, ""); }
		return s.ToString();
	}

	public static void Main(string[] args) {
		real=true;
		// The first argument picks the scene, 0 if there is none. int.Parse throws on an argument
		// that is not a number.
		Open(args.Length>0 ? int.Parse(args[0]) : 0);
		var lines=new BlockingCollection<string>();
		// Console.ReadLine blocks, so a background thread queues lines while the main loop keeps
		// frames running. CompleteAdding at end of input lets the loop end.
		new Thread(() => {
			string line;
			while((line=Console.ReadLine())!=null){ lines.Add(line); }
			lines.CompleteAdding();
		}) { IsBackground=true }.Start();
		while(!lines.IsCompleted){
			if(!lines.TryTake(out var line)){
				// With no line waiting, time goes on: one still frame, then one of 0.05 s after a
				// 50 ms sleep.
				Run(0.05f);
				continue;
			}
			var words=line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length==0){ continue; }
			if(words[0]=="quit"){ break; }
			// The invariant culture reads 0.5 with a dot whatever the machine's locale. A wait
			// with no readable number falls through to a click on something named wait.
			if(words[0]=="wait" && words.Length>1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds)){
				Run(seconds);
			}else if(!Click(words[0]=="click" && words.Length>1 ? words[1] : words[0])){
				Console.WriteLine("nothing called "+line.Trim()+" shows");
			}
			// After every command a still frame runs, then the screen is printed.
			Run(0);
			Console.Write(Show());
		}
	}
}
