/*
 * Checks single components: each test builds only the objects it needs with Program.Make, steps
 * time with Frames and reads back state. xUnit makes a new instance for every test, so the
 * constructor's Engine.Reset runs before each one.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, through objects built with the engine stand-in.
/// </summary>
public class RuleTests
{
	public RuleTests ()
	{
		Engine.Reset ();
	}

	/// <summary>
	/// Each frame is 0.02 s, so 10 frames make 0.2 s; internal so JobTests can step time after a
	/// scene load.
	/// </summary>
	internal static void Frames (int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame (0.02f);
	}

	static Camera MainCamera ()
	{
		// ScreenPlacement and XScaleModifayer measure through this camera, 10 units back on z.
		Camera camera = Program.Make<Camera> ("Camera");
		camera.transform.position = new Vector3 (0, 0, -10);
		return camera;
	}

	[Fact]
	public void SaLabelWritesEveryChildTextMeshAndReadsTheFirst ()
	{
		SA_Label label = Program.Make<SA_Label> ("Label");
		// With no TextMesh child the label reads as empty.
		Assert.Equal ("", label.text);
		TextMesh first = Program.Make<TextMesh> ("Text", label.gameObject), second = Program.Make<TextMesh> ("Shadow", label.gameObject);
		// A write reaches every child, while a read returns only the first child's text.
		label.text = "Skor";
		Assert.Equal ("Skor", second.text);
		first.text = "A";
		Assert.Equal ("A", label.text);
	}

	[Fact]
	public void SaStatusBarTextFindsTheBarOrIsEmptyWithNone ()
	{
		// With no bar in the scene the write is lost and the read is empty.
		SA_StatusBar.text = "dropped";
		Assert.Equal ("", SA_StatusBar.text);
		SA_StatusBar bar = Program.Make<SA_StatusBar> ("StatusBar");
		bar.title = Program.Make<TextMesh> ("Title", bar.gameObject);
		bar.shadow = Program.Make<TextMesh> ("Shadow", bar.gameObject);
		SA_StatusBar.text = "Halo";
		Assert.Equal ("Halo", bar.shadow.text);
		Assert.Equal ("Halo", SA_StatusBar.text);
	}

	[Fact]
	public void SaTextureSetsOnlyItsOwnMaterial ()
	{
		MeshRenderer other = Program.Make<MeshRenderer> ("Other");
		SA_Texture picture = Program.Make<MeshRenderer> ("Picture").gameObject.AddComponent<SA_Texture> ();
		// Picture starts out sharing Other's material, so setting its texture must leave that
		// material's texture null.
		picture.GetComponent<Renderer> ().material = other.material;
		Frames (1);
		Texture texture = new Texture2D (4, 4);
		picture.texture = texture;
		Assert.Same (texture, picture.texture);
		Assert.Null (other.material.mainTexture);
	}

	[Fact]
	public void ScreenPlacementPutsTheTargetAtTheAnchorThroughTheCamera ()
	{
		MainCamera ();
		GameObject target = new GameObject ("Target");
		target.ScreenPlacement (ScreenPosition.UpperLeft);
		// Compared through ToString rather than exact floats: UpperLeft gives (-3, 5, 0), and
		// Middle with a (40, 80) offset gives (0.5, -1, 0).
		Assert.Equal (new Vector3 (-3, 5, 0).ToString (), target.transform.position.ToString ());
		target.transform.ScreenPlacement (ScreenPosition.Middle, new Vector2 (40, 80));
		Assert.Equal (new Vector3 (0.5f, -1, 0).ToString (), target.transform.position.ToString ());
	}

	[Fact]
	public void XScaleModifayerScalesToAShareOfScreenWidthOrKeepsANarrowerObject ()
	{
		MainCamera ();
		XScaleModifayer wide = Program.Make<XScaleModifayer> ("Wide");
		wide.Calculate ();
		Assert.Equal (0.6f, wide.transform.localScale.x, 4);
		XScaleModifayer narrow = Program.Make<XScaleModifayer> ("Narrow");
		narrow.XMaxSize = 50;
		narrow.scaleDownOnly = true;
		narrow.Calculate ();
		// With XMaxSize 50 and scaleDownOnly set, the narrower object keeps scale 1 instead of the
		// default 0.6.
		Assert.Equal (1, narrow.transform.localScale.x);
	}

	[Fact]
	public void TweenKeepsTheWidgetOffThroughTheDelayAndWithoutOneStartsAtOnce ()
	{
		BelviriaTweenScaleCurve tween = Program.Make<UIWidget> ("Button").gameObject.AddComponent<BelviriaTweenScaleCurve> ();
		tween.Play (0.2f, Vector3.zero, Vector3.one, 0.2f, false);
		Frames (5);
		// After 5 frames, 0.1 s, the widget is off at scale 0; by 25 frames, 0.5 s, it is on at
		// full scale.
		Assert.False (tween.GetComponent<UIWidget> ().enabled);
		Assert.Equal (0, tween.transform.localScale.x);
		Frames (20);
		Assert.True (tween.GetComponent<UIWidget> ().enabled);
		Assert.Equal (1, tween.transform.localScale.x);
		BelviriaTweenScaleCurve bare = Program.Make<BelviriaTweenScaleCurve> ("Bare");
		// With no UIWidget, the 5 given as fourth argument holds nothing back: 12 frames, 0.24 s,
		// reach full scale.
		bare.Play (0.2f, Vector3.zero, Vector3.one, 5, false);
		Frames (12);
		Assert.Equal (1, bare.transform.localScale.x);
	}

	[Fact]
	public void SceneCoverFadesToItsEndRunsTheCallbackOnceAndDropsARequestMidFade ()
	{
		BelviriaSceneCover cover = Program.Make<BelviriaSceneCover> ("SceneCover");
		cover.texture = Program.Make<SpriteRenderer> ("Cover");
		Frames (1);
		SpriteRenderer sprite = cover.gameObject.GetComponentInChildren<SpriteRenderer> ();
		int calls = 0;
		cover.FadeIn (0.1f, () => calls++);
		// Asked while FadeIn runs, this FadeOut is dropped, so calls gains only FadeIn's 1 and
		// alpha ends at 1.
		cover.FadeOut (0.1f, () => calls += 10);
		Frames (10);
		Assert.Equal (1, calls);
		Assert.Equal (1, sprite.color.a);
		cover.FadeOut (0.1f, () => calls++);
		Frames (10);
		Assert.Equal (2, calls);
		Assert.Equal (0, sprite.color.a);
		// A callback may start the next fade; the chained FadeOut runs once FadeIn ends, adding
		// one call within 20 frames.
		cover.FadeIn (0.1f, () => cover.FadeOut (0.1f, () => calls++));
		Frames (20);
		Assert.Equal (3, calls);
	}

	[Fact]
	public void SceneManagerLoadsBehindTheCoverAndWaitsForARunningFade ()
	{
		Engine.scenes["Next"] = () => new GameObject ("NextLevel");
		GameObject root = new GameObject ("Root");
		// Root is kept across the load, so manager and cover survive it.
		Object.DontDestroyOnLoad (root);
		SceneManager manager = root.AddComponent<SceneManager> ();
		BelviriaSceneCover cover = Program.Make<BelviriaSceneCover> ("SceneCover", root);
		cover.texture = Program.Make<SpriteRenderer> ("Cover", root);
		Frames (1);
		// LoadScene is asked while a 0.2 s FadeOut runs; 12 frames in, 0.24 s, NextLevel is still
		// absent, and by 22 frames it is there with the cover fully opaque.
		cover.FadeOut (0.2f);
		manager.LoadScene ("Next");
		Frames (12);
		Assert.DoesNotContain (Engine.objects, o => o.name == "NextLevel");
		Frames (10);
		Assert.Contains (Engine.objects, o => o.name == "NextLevel");
		Assert.Equal (1, cover.gameObject.GetComponentInChildren<SpriteRenderer> ().color.a);
	}
}
