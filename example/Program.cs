// The start: does Unity's part and no more. It builds the four scenes in code as their scene files
// would, with every field the scripts read wired, loads Branding, then runs frames and passes the
// player's commands, one a line from standard input, to the game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnionAssets.FLE;
using PathologicalGames;

public static class Program
{
	const float frameTime = 0.02f;
	static bool skipBranding;
	static GameObject prefabs;

	public static void Main (string[] args)
	{
		// The flag can appear anywhere among the arguments.
		Run (Console.In, args.Contains ("skip-branding"));
	}

	public static void Run (TextReader input, bool skipBrandingScene = false)
	{
		// Reset empties the world first, so a second call to Run starts clean; the builder table
		// is overwritten here, not cleared.
		skipBranding = skipBrandingScene;
		Engine.Reset ();
		Engine.scenes["Branding"] = BuildBranding;
		Engine.scenes["MainMenu"] = BuildMainMenu;
		Engine.scenes["Credits"] = BuildCredits;
		Engine.scenes["GamePlay"] = BuildGamePlay;
		// Branding is built and woken before any input is read, but Start and Update come only
		// with the first frame, so nothing runs until a wait.
		Engine.LoadLevel ("Branding");

		string line;
		// Reading stops at the end of input or once Application.Quit has set Engine.quit; blank
		// lines are skipped without an echo.
		while (!Engine.quit && (line = input.ReadLine ()) != null) {
			string[] words = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine ("> " + line.Trim ());
			if (words[0] == "quit")
				break;
			// Only unreadable numbers and missing words are reported here; a one-word line such as
			// "tap" throws IndexOutOfRangeException on words[1]. Any other exception from a script
			// ends Run.
			try {
				Play (words);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("can't read \"" + line.Trim () + "\"");
			}
		}
	}

	static void Play (string[] words)
	{
		switch (words[0]) {
		case "wait":
			// Seconds become a whole count of frames: "wait 0.5" gives 0.5 / 0.02 = 25 frames. A
			// quit raised inside a frame stops the count early.
			for (int i = (int)Math.Round (Number (words[1]) / frameTime); i > 0 && !Engine.quit; i--)
				Engine.Frame (frameTime);
			break;
		case "tap":
			GameObject button = Find (words[1]);
			// The object must be active and carry a UIButton; its OnClick message runs the
			// button's click list, which calls each named method on its target.
			if (button == null || button.GetComponent<UIButton> () == null)
				Console.WriteLine ("no button " + words[1] + " on screen");
			else
				button.SendMessage ("OnClick");
			break;
		case "key":
			// Only escape is known; any other key name falls through to the unknown-command reply.
			if (words[1] != "escape")
				goto default;
			// The key is only recorded here; Input.GetKeyUp sees it during the next frame, so a
			// wait has to follow.
			Engine.PressKey (KeyCode.Escape);
			break;
		case "dialog":
			// Answer clears AndroidDialog.current before it dispatches the complete event, so a
			// handler may open another dialog.
			if (AndroidDialog.current == null)
				Console.WriteLine ("no dialog is open");
			else if (words[1] == "yes" || words[1] == "no")
				AndroidDialog.current.Answer (words[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
			else
				goto default;
			break;
		case "tilt":
			// Three numbers for x, y and z, for example "tilt 0.3 -1 0"; the value stays until the
			// next tilt.
			Input.acceleration = new Vector3 (Number (words[1]), Number (words[2]), Number (words[3]));
			break;
		case "enter":
		case "stay":
		case "exit":
			// The first object gets the message and the second must have a Collider, which is
			// passed along; the message name comes from upper-casing the first letter, so "enter"
			// calls OnTriggerEnter.
			GameObject body = Find (words[1]), other = Find (words[2]);
			if (body == null || other == null || other.GetComponent<Collider> () == null)
				Console.WriteLine ("no contact between " + words[1] + " and " + words[2]);
			else
				body.SendMessage ("OnTrigger" + char.ToUpper (words[0][0]) + words[0].Substring (1), other.GetComponent<Collider> ());
			break;
		case "pause":
		case "resume":
			// Every object active at that moment gets the message, true for pause and false for
			// resume; the array is taken first so handlers may add or destroy objects.
			foreach (GameObject o in Engine.objects.Where (o => o.activeInHierarchy).ToArray ())
				o.SendMessage ("OnApplicationPause", words[0] == "pause");
			break;
		case "show":
			// Printing starts at the roots; Show itself skips inactive objects together with their
			// subtrees.
			foreach (GameObject o in Engine.objects.Where (o => o.transform.parent == null).ToArray ())
				Show (o, 0);
			break;
		default:
			Console.WriteLine ("unknown command \"" + string.Join (" ", words) + "\"");
			break;
		}
	}

	static float Number (string word)
	{
		// Invariant culture, so "0.5" reads the same on every locale; bad text throws
		// FormatException, which Run reports.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static GameObject Find (string name)
	{
		// When two active objects share a name, the one created first wins; inactive objects are
		// ignored, so buttons inside a hidden container cannot be tapped.
		return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
	}

	/// <summary>
	/// Prints an active object with what a player sees of it, then its active children.
	/// </summary>
	static void Show (GameObject o, int depth)
	{
		// Checking only the object's own flag is enough because the walk starts at the roots and
		// stops at any inactive object.
		if (!o.activeSelf)
			return;
		string seen = new string (' ', depth * 2) + o.name;
		UILabel label = o.GetComponent<UILabel> ();
		UIButton button = o.GetComponent<UIButton> ();
		UIWidget widget = o.GetComponent<UIWidget> ();
		SpriteRenderer sprite = o.GetComponent<SpriteRenderer> ();
		Rigidbody body = o.GetComponent<Rigidbody> ();
		if (label != null)
			seen += " \"" + label.text + "\"";
		if (button != null)
			seen += " [button" + (button.normalSprite == null ? "" : " " + button.normalSprite) + "]";
		if (widget != null && !widget.enabled)
			seen += " hidden";
		if (sprite != null)
			seen += " alpha " + sprite.color.a.ToString ("0.##", CultureInfo.InvariantCulture);
		// Compared as printed text, so a scale that rounds to (1, 1, 1) at two decimals, such as
		// 1.001, counts as unscaled and is not shown.
		if (o.transform.localScale.ToString () != Vector3.one.ToString ())
			seen += " scale " + o.transform.localScale;
		if (body != null)
			seen += " velocity " + body.velocity;
		Console.WriteLine (seen);
		foreach (Transform child in o.transform)
			Show (child.gameObject, depth + 1);
	}

	public static GameObject Make (string name, GameObject parent = null)
	{
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	public static T Make<T> (string name, GameObject parent = null) where T : Component, new()
	{
		return Make (name, parent).AddComponent<T> ();
	}

	/// <summary>
	/// A button whose click list calls method on target, with a widget and a scale tween.
	/// </summary>
	static BelviriaTweenScaleCurve Button (string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject o = Make (name, parent);
		o.AddComponent<UIWidget> ();
		// The delegate holds only the target and a method name; the method is looked up by
		// reflection on each click, so a misspelt name does nothing.
		o.AddComponent<UIButton> ().onClick.Add (new EventDelegate (target, method));
		return Tween (o);
	}

	static BelviriaTweenScaleCurve Tween (GameObject o)
	{
		BelviriaTweenScaleCurve tween = o.AddComponent<BelviriaTweenScaleCurve> ();
		// A straight line from (0, 0) to (1, 1) in this engine: Evaluate(0.5) gives 0.5.
		tween.curve = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
		return tween;
	}

	/// <summary>
	/// The persistent root with its camera, scene cover and prefabs, and the logos.
	/// </summary>
	static void BuildBranding ()
	{
		GameObject root = Make ("Root");
		root.AddComponent<RootController> ();
		root.AddComponent<AudioSource> ();
		GameResources resources = root.AddComponent<GameResources> ();
		root.AddComponent<SceneManager> ();
		root.AddComponent<BelviriaAnalytics> ();
		root.AddComponent<BelviriaServiceAds> ();
		root.AddComponent<BelviriaSocialNetwork> ();
		// Every public AudioClip field of GameResources gets a clip named after the field, so each
		// printed sound line shows which field was played.
		foreach (FieldInfo field in typeof(GameResources).GetFields ().Where (f => f.FieldType == typeof(AudioClip)))
			field.SetValue (resources, new AudioClip { name = field.Name });

		Camera camera = Make<Camera> ("Camera", root);
		// The camera sits at x = y = 0, so world (0, 0) maps to screen (240, 400), the centre of
		// the 480 by 800 screen.
		camera.transform.position = new Vector3 (0, 0, -10);

		prefabs = Make ("Prefabs", root);
		// Made inactive before anything is woken, so the ring, cover sprite and logos placed
		// inside never get Awake while they stay here.
		prefabs.SetActive (false);
		GameObject ring = Make ("Ring", prefabs);
		// Copies keep the tag, so FindGameObjectsWithTag("Ring") finds active copies but never
		// this inactive original.
		ring.tag = "Ring";
		resources.ringGO = ring.AddComponent<Ring> ();
		resources.ringGO.meshRenderer = ring.AddComponent<MeshRenderer> ();
		ring.AddComponent<Rigidbody> ();
		ring.AddComponent<Collider> ();

		BelviriaSceneCover cover = Make<BelviriaSceneCover> ("SceneCover", root);
		cover.coverCamera = camera;
		cover.texture = Make<SpriteRenderer> ("Cover", prefabs);

		BelviriaBranding branding = Make<BelviriaBranding> ("Branding");
		branding.brandTextures = new[] { Make<SpriteRenderer> ("LogoStudio", prefabs), Make<SpriteRenderer> ("LogoPublisher", prefabs) };
		branding.UseSceneCover = true;
		// BuildBranding runs inside Engine.LoadLevel, after Run has set the field, so the flag has
		// its value by now.
		branding.skipBranding = skipBranding;
		branding.NextScene = "MainMenu";
	}

	static void BuildMainMenu ()
	{
		MainMenuController menu = Make<MainMenuController> ("MainMenu");
		menu.firstMenuContainer = Make ("FirstMenu");
		menu.playButton = Button ("Play", menu.firstMenuContainer, menu, "OnPlayButtonPressed");
		menu.shareButton = Button ("Share", menu.firstMenuContainer, menu, "OnLikeButtonPressed");
		menu.creditsButton = Button ("Credits", menu.firstMenuContainer, menu, "OnCreditsButtonPressed");
		menu.secondMenuContainer = Make ("SecondMenu");
		menu.backButton = Button ("Back", menu.secondMenuContainer, menu, "OnBackToFirstButtonPressed");
		menu.timeLimitButton = Button ("TimeLimit", menu.secondMenuContainer, menu, "OnTimeLimitPlayButtonPressed");
		menu.freeButton = Button ("Free", menu.secondMenuContainer, menu, "OnFreePlayButtonPressed");

		AudioONOFF audio = Make<AudioONOFF> ("Audio");
		audio.audioOnName = "audio_on";
		audio.audioOffName = "audio_off";
		audio.button = audio.gameObject.AddComponent<UIButton> ();
		audio.button.normalSprite = audio.audioOnName;
		audio.button.onClick.Add (new EventDelegate (audio, "OnAudioClick"));
	}

	static void BuildCredits ()
	{
		CreditsController credits = Make<CreditsController> ("Credits");
		Button ("Back", null, credits, "BackToMainMenu");
		Button ("Agate", null, credits, "Agate");
		Button ("Pellarix", null, credits, "Pellarix");
		Button ("8Sounds", null, credits, "_8Sounds");
		Button ("Doodle", null, credits, "Doodle");
	}

	static void BuildGamePlay ()
	{
		GimbotController game = Make<GimbotController> ("GamePlay");
		game.totalRings = 4;
		// The pool registers itself in PoolManager.Pools during Awake, which comes after this
		// builder returns, so poolName must be set here.
		Make<SpawnPool> ("Game").poolName = "Game";
		game.ringSource = Make ("RingSource").transform;
		game.ringSource.position = new Vector3 (0, -3, 0);
		game.ringContainer = Make ("Rings").transform;

		GameObject peg = Make ("Peg");
		// Two child colliders on the peg give contact commands named targets to pass.
		Make<Collider> ("colA", peg);
		Make<Collider> ("colB", peg);
		game.windSources = new[] { Wind ("WindLeft", -1.5f), Wind ("WindRight", 1.5f) };

		// Button returns the tween component, so .gameObject reaches the button object itself.
		game.pauseButton = Button ("Pause", null, game, "OnBackButtonPressed").gameObject;
		game.resumeButton = Button ("Resume", null, game, "OnResumeButtonPressed").gameObject;
		// Starts hidden; only an active button can be tapped or shown.
		game.resumeButton.SetActive (false);
		Button ("Left", null, game, "OnLeftButtonPressed");
		Button ("Right", null, game, "OnRightButtonPressed");

		game.scoreLabel = Make<UILabel> ("Score");
		game.scoreLabel.text = "0";
		game.timeLimitContainer = Make ("TimeLimit");
		// Each time label lives inside its own container, so hiding a container also hides its
		// label from show and from Find.
		game.waktuLabel = Make<UILabel> ("Waktu", game.timeLimitContainer);
		game.freeContainer = Make ("FreeTime");
		game.freeWaktuLabel = Make<UILabel> ("FreeWaktu", game.freeContainer);
		game.freeWaktuLabel.text = "00:00";

		game.gameMenuContainer = Make ("GameMenu");
		game.gameMenuTweenScale = Tween (game.gameMenuContainer);
		game.gameMenuTitleLabel = Make<UILabel> ("Title", game.gameMenuContainer);
		Button ("Replay", game.gameMenuContainer, game, "OnReplyButtonPressed");
		Button ("Share", game.gameMenuContainer, game, "OnShareButtonPressed");
		Button ("Exit", game.gameMenuContainer, game, "OnExitButtonPressed");
		// Deactivated after its children are added; the menu and its buttons cannot be found until
		// something activates the container.
		game.gameMenuContainer.SetActive (false);
	}

	static WindSource Wind (string name, float x)
	{
		WindSource wind = Make<WindSource> (name);
		wind.transform.position = new Vector3 (x, -3, 0);
		// The collider lets a wind source be the second name in an enter, stay or exit command.
		wind.gameObject.AddComponent<Collider> ();
		return wind;
	}
}
