/*
 * Gives every test a base that sends console output into a buffer, points saved preferences at a
 * new temporary file and empties the purchase store, then checks on disposal that the engine
 * logged no script errors. Tests drive the engine by launching, typing commands and stepping
 * frames, and they find the game's objects by tag. The Scripts tests each build a bare GameObject
 * with one component, step a few frames and check what the component did.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine is one per process: each test starts from a fresh one with its own saved data,
// and what the game prints is kept for the test to read.
public abstract class EngineTest : IDisposable
{
	/// <summary>
	/// The writer in place before the test, put back in Dispose so that later output reaches the
	/// real console again.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Collects everything printed during the test, including the engine's tagged lines such as
	/// "[sound]", "[url]" and "[scene]", for assertions to search.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();

	protected EngineTest()
	{
		Console.SetOut(output);
		EngineLoop.Reset();
		// A new file name per test means no test reads another's saves; Launch keeps this path, so
		// data saved before or during one launch is seen by the next launch in the same test.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Prime31.GoogleIAB.Store.Clear();
	}

	// A script's exception is logged by the engine and the frame goes on; here it fails the test.
	public void Dispose()
	{
		Console.SetOut(console);
		// File.Delete does not throw when the file was never written, so tests that save nothing
		// still clean up.
		File.Delete(PlayerPrefs.path);
		Assert.Empty(EngineLoop.errors);
	}

	// The start as the player runs it: SceneLoad, then the title.
	protected static void Launch(int theWidth = 1080, int theHeight = 1920)
	{
		// Reset again so that a second Launch in the same test begins a new game while the prefs
		// file stays as it was.
		EngineLoop.Reset();
		Scenes.Launch(theWidth, theHeight);
		// One second of game time lets the first scene hand over, so the title is active when
		// Launch returns.
		EngineLoop.Run(1f);
	}

	// Saved data that a test lays down before the launch.
	protected static void Saved(string theKey, int theValue)
	{
		PlayerPrefs.SetInt(theKey, theValue);
		// Save writes the file, so the value is already there when the game reads its prefs at
		// launch.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Each line is a console command; a rejected one fails the test with the line itself as the
	/// message, and the lines after it are not run.
	/// </summary>
	protected static void Type(params string[] theLines)
	{
		foreach (string line in theLines) {
			Assert.True(Commands.Run(line), line);
		}
	}

	/// <summary>
	/// The screen comes back as lines of object path, a colon, then a bracketed image name or
	/// quoted text, which is the form the title tests match against.
	/// </summary>
	protected static string Shown() { return ScreenReader.Read(); }
	protected static string SceneName() { return SceneManager.GetActiveScene().name; }
	/// <summary>
	/// With no object carrying the tag, FindWithTag returns null and these calls fail with a null
	/// reference.
	/// </summary>
	protected static CS_ValueHolder Holder() { return GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>(); }
	protected static CS_GUI_Menu Menu() { return GameObject.FindWithTag("Menu").GetComponent<CS_GUI_Menu>(); }
	protected static CS_Platformer Platformer() { return GameObject.FindWithTag("Platformer").GetComponent<CS_Platformer>(); }

	/// <summary>
	/// Steps by exact frame counts rather than game time, for scripts whose effect lands on a later
	/// frame.
	/// </summary>
	protected static void Frames(int theCount)
	{
		for (int i = 0; i < theCount; i++) {
			EngineLoop.Frame();
		}
	}
}

// The small scripts of the first commit, run through frames as the engine runs them.
public class Scripts : EngineTest
{
	/// <summary>
	/// The board sits at (30, 40, 100) from the camera, so after one frame its forward should be
	/// that vector normalised, within 1e-4.
	/// </summary>
	[Fact]
	public void BillboardFacesAwayFromTheCamera()
	{
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -100);
		var board = new GameObject("board");
		board.transform.position = new Vector3(30, 40, 0);
		board.AddComponent<CS_Billboard>();
		Frames(1);
		Vector3 away = (board.transform.position - camera.transform.position).normalized;
		Assert.True(Vector3.Distance(away, board.transform.forward) < 1e-4f);
	}

	/// <summary>
	/// After state 3 the red channel is sampled over 40 frames and stays above 1, swinging between
	/// about 1.3 and 1.5, so the tint is brighter than white; state 0 gives plain white on the next
	/// frame.
	/// </summary>
	[Fact]
	public void BlinkerPulsesBetweenItsTintsAndState0RestoresWhite()
	{
		var go = new GameObject("blinker");
		var blinker = go.AddComponent<CS_Blinker>();
		Frames(1);
		blinker.SetState(3);
		Renderer renderer = go.GetComponent<Renderer>();
		float lowest = 9f, highest = 0f;
		for (int i = 0; i < 40; i++) {
			Frames(1);
			float r = renderer.material.color.r;
			lowest = Mathf.Min(lowest, r);
			highest = Mathf.Max(highest, r);
		}
		Assert.InRange(lowest, 1.29f, 1.35f);
		Assert.InRange(highest, 1.45f, 1.5f);
		blinker.SetState(0);
		Frames(1);
		Assert.Equal(Color.white, renderer.material.color);
	}

	/// <summary>
	/// No frame is stepped, because setting either property reaches the renderer at once.
	/// </summary>
	[Fact]
	public void SortingLayerSetsLayerNameAndOrderOnItsRenderers()
	{
		var go = new GameObject("sorted");
		Renderer renderer = go.AddComponent<Renderer>();
		var sorting = go.AddComponent<SortingLayer>();
		sorting.LayerName = "Front";
		sorting.OrderInLayer = 7;
		Assert.Equal("Front", renderer.sortingLayerName);
		Assert.Equal(7, renderer.sortingOrder);
	}

	/// <summary>
	/// SetTexture only queues the load: the material has no texture until the next frame, and then
	/// every material carries the one loaded from the Texture folder.
	/// </summary>
	[Fact]
	public void ChangeTextureLoadsAndPutsItOnEveryMaterialNextFrame()
	{
		var go = new GameObject("skin");
		var change = go.AddComponent<CS_ChangeTexture>();
		Frames(1);
		change.SetTexture("animal/cow", "");
		Renderer renderer = go.GetComponent<Renderer>();
		Assert.Null(renderer.materials[0].mainTexture);
		Frames(1);
		foreach (Material m in renderer.materials) {
			Assert.Equal("Texture/animal/cow", m.mainTexture.name);
		}

		// With a normal map named, the material is swapped at once, before any frame, while both
		// textures arrive a frame later, with the normal map placed under _BumpMap from the
		// Texture/normal folder.
		change.SetTexture("animal/pig", "pig_n");
		Assert.StartsWith("mtr_vinyl", renderer.material.name);
		Frames(1);
		Assert.Equal("Texture/normal/pig_n", renderer.material.textures["_BumpMap"].name);
		Assert.Equal("Texture/animal/pig", renderer.material.mainTexture.name);
	}

	[Fact]
	public void MaterialLerpTestFollowsPingPongOfTime()
	{
		var go = new GameObject("lerp");
		var lerp = go.AddComponent<CS_MaterialLerpTest>();
		lerp.material1 = new Material { color = Color.black };
		lerp.material2 = new Material { color = Color.white };
		lerp.duration = 2f;
		Frames(180);
		// With black and white as the ends, the red channel equals the lerp factor. It is compared
		// with PingPong of the clock over 2 seconds, divided by 2 to fall in 0..1, and 0.01 leaves
		// room for frame timing.
		float expected = Mathf.PingPong(Time.time, 2f) / 2f;
		Assert.InRange(go.GetComponent<Renderer>().material.color.r, expected - 0.01f, expected + 0.01f);
	}

	[Fact]
	public void TestSpinsItsBodyAboutLocalZ()
	{
		var go = new GameObject("spinner");
		// The body is tipped 90 degrees about X so that local Z differs from world Z. The expected
		// spin of 5 about local Z is rotated into world space and then compared with
		// angularVelocity.
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		go.AddComponent<CS_Test>();
		Frames(3);
		Vector3 expected = go.transform.rotation * new Vector3(0, 0, 5);
		Assert.True(Vector3.Distance(expected, body.angularVelocity) < 1e-3f);
	}

	[Fact]
	public void GuiTextureClearsItsTextureWhenDestroyed()
	{
		var go = new GameObject("gui");
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.texture = new Texture();
		go.AddComponent<CS_GUITexture>();
		Frames(1);
		// Destroy is deferred to the end of the frame, so one more frame is stepped before the
		// texture is checked.
		UnityEngine.Object.Destroy(go);
		Frames(1);
		Assert.Null(texture.texture);
	}
}
