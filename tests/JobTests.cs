/*
 * Plays whole sessions by feeding Program.Run a script of newline-separated commands and capturing
 * what it prints. Assertions read the full text, the snapshots taken by each show command, or
 * engine objects found by name after the run. Console.Out, GameData statics and Physics.gravity
 * are process-wide, so parallel test runs are switched off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job played through the example's commands, as a player would.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Shared openings that tests append their own commands to: menu reaches the mode menu, and
	/// freeRound goes on into a Free round.
	/// </summary>
	const string menu = "wait 0.3\ntap Play\nwait 0.5\n";
	const string freeRound = menu + "tap Free\nwait 1.2\n";

	/// <summary>
	/// The finally puts the real console back even if Run throws, so later tests never write into
	/// this StringWriter. Only the logo test passes false for skipBranding.
	/// </summary>
	static string Play (string commands, bool skipBranding = true)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			Program.Run (new StringReader (commands), skipBranding);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// What each show printed.
	/// </summary>
	static string[] Shows (string output)
	{
		// Drops the text before the first show and cuts each piece at the next echoed command, so
		// "x\n> show\nA\n> wait 1\n" yields just "A".
		return output.Split ("> show\n").Skip (1).Select (s => s.Split ("\n> ")[0]).ToArray ();
	}

	static GameObject Find (string name)
	{
		return Engine.objects.First (o => o.name == name);
	}

	static int Count (string output, string text)
	{
		// Counts non-overlapping matches: "a-b-a" split on "a" gives three pieces, so two.
		return output.Split (text).Length - 1;
	}

	[Fact]
	public void LogosPlayInTurnUnderTheCoverThenTheMainMenuLoads ()
	{
		// Snapshots fall at 0.4, 1.14 and 1.24 s: studio logo under a clear cover, then no
		// publisher logo, then the publisher logo. With branding skipped, the main menu is up
		// after 0.2 s.
		string output = Play ("wait 0.4\nshow\nwait 0.74\nshow\nwait 0.1\nshow\nwait 1.4\n", false);
		string[] shows = Shows (output);
		Assert.Contains ("LogoStudio(Clone) alpha 1", shows[0]);
		Assert.Contains ("Cover(Clone) alpha 0", shows[0]);
		Assert.DoesNotContain ("LogoPublisher", shows[1]);
		Assert.Contains ("LogoPublisher(Clone) alpha 1", shows[2]);
		Assert.Contains ("screen Screen_MainMenu", output.Split ("> wait 1.4")[1]);
		Assert.Contains ("screen Screen_MainMenu", Play ("wait 0.2\n"));
	}

	[Fact]
	public void MainMenuPlaysMusicAndScalesTheModeMenuInOneAfterAnother ()
	{
		// Only menu's last wait is cut to 0.2 s, so the first snapshot catches the mode buttons
		// still at scale zero; 0.4 s later they are full size.
		string output = Play (menu.Replace ("0.5", "0.2") + "show\nwait 0.4\nshow\ntap Back\nwait 0.6\nshow\n");
		string[] shows = Shows (output);
		Assert.Contains ("sound gameBGM at volume 1", output);
		Assert.DoesNotContain ("Back [button] hidden", shows[0]);
		Assert.Contains ("Free [button] hidden scale (0, 0, 0)", shows[0]);
		Assert.Contains ("Free [button] scale (1, 1, 0)", shows[1]);
		Assert.Contains ("Credits [button] scale (1, 1, 0)", shows[2]);
		Assert.DoesNotContain ("SecondMenu", shows[2]);
	}

	[Fact]
	public void TimeLimitRoundCountsDownFromGameTimerToTimesUp ()
	{
		// gameTimer is static, so finally resets it to 60 even when an assert fails. Starting from
		// 3, snapshots at 2, 4.4 and 5.9 s show "3", then "01", then the time-up title.
		GameData.gameTimer = 3;
		try {
			string[] shows = Shows (Play (menu + "tap TimeLimit\nwait 2\nshow\nwait 2.4\nshow\nwait 1.5\nshow\n"));
			Assert.Contains ("Waktu \"3\"", shows[0]);
			Assert.Contains ("Waktu \"01\"", shows[1]);
			Assert.DoesNotContain ("GameMenu", shows[1]);
			Assert.Contains ("Title \"WAKTU HABIS\"", shows[2]);
		} finally {
			GameData.gameTimer = 60;
		}
	}

	[Fact]
	public void FreeRoundClockCountsUpAsMinutesAndSeconds ()
	{
		// Minutes and seconds are two digits each.
		string[] shows = Shows (Play (freeRound + "wait 4\nshow\n"));
		Assert.Contains ("FreeWaktu \"00:03\"", shows[0]);
		Assert.DoesNotContain ("TimeLimit", shows[0]);
	}

	[Fact]
	public void RingsComeFromThePoolOneEverySpawnRatioAtTheSourceUnderRings ()
	{
		// One ring at 0.45 s and two at 0.65 s; by 1.15 s all four sit under Rings at height -3.
		string[] shows = Shows (Play (menu + "tap Free\nwait 0.45\nshow\nwait 0.2\nshow\nwait 0.5\n"));
		Assert.Equal (1, Count (shows[0], "  Ring"));
		Assert.Equal (2, Count (shows[1], "  Ring"));
		Transform rings = Find ("Rings").transform;
		Assert.Equal (new[] { "Ring1", "Ring2", "Ring3", "Ring4" }, rings.Cast<Transform> ().Select (r => r.name));
		Assert.All (rings.Cast<Transform> (), r => Assert.Equal (-3, r.position.y));
		// A spare ring kept across loads must not join the reloaded Rings, which stays empty
		// through 30 frames, 0.6 s.
		UnityEngine.Object.DontDestroyOnLoad (UnityEngine.Object.Instantiate (GameResources.core.ringGO));
		Application.LoadLevel ("GamePlay");
		RuleTests.Frames (30);
		Assert.Empty (Find ("Rings").transform.Cast<Transform> ());
	}

	[Fact]
	public void WindPushesOnlyRingsInsideTheJetAndNoneWhilePaused ()
	{
		// Only Ring1 is in the jet: the two taps before Pause each sound once, the tap while
		// paused makes no sound, and Ring2's vertical velocity stays 0.
		string output = Play (freeRound + "enter Ring1 WindLeft\ntap Right\ntap Left\ntap Pause\ntap Left\n");
		Assert.Equal (2, Count (output, "sound wooshSfx"));
		Assert.Equal (0.1f, Find ("Ring1").GetComponent<Rigidbody> ().velocity.y, 3);
		Assert.Equal (0, Find ("Ring2").GetComponent<Rigidbody> ().velocity.y);
	}

	[Fact]
	public void TiltSetsGravity ()
	{
		// x and y come out as 0.42 times the tilt, so 0.5 gives 0.21 and -1 gives -0.42, while z
		// is 0 despite the 0.3.
		Play (freeRound + "tilt 0.5 -1 0.3\nwait 0.1\n");
		Assert.Equal (0.21f, Physics.gravity.x, 4);
		Assert.Equal (-0.42f, Physics.gravity.y, 4);
		Assert.Equal (0, Physics.gravity.z);
	}

	[Fact]
	public void RingOnThePegScoresOnceLosesItOffThePegAndAllRingsWin ()
	{
		// Stay adds no second point, and leaving for 0.1 s then coming back still shows 1; leaving
		// for 0.3 s shows 0. All four rings on the peg bring the success title and the fanfare.
		string both = "enter Ring1 colA\nenter Ring1 colB\n";
		string off = "exit Ring1 colA\nexit Ring1 colB\n";
		string output = Play (freeRound + both + "stay Ring1 colB\nshow\n" + off + "wait 0.1\n" + both + "show\n" + off
			+ "wait 0.3\nshow\n" + both + both.Replace ("1", "2") + both.Replace ("1", "3") + both.Replace ("1", "4") + "wait 0.3\nshow\n");
		string[] shows = Shows (output);
		Assert.Contains ("Score \"1\"", shows[0]);
		Assert.Contains ("Score \"1\"", shows[1]);
		Assert.Contains ("Score \"0\"", shows[2]);
		Assert.Contains ("Title \"BERHASIL\"", shows[3]);
		Assert.Contains ("sound fanfareSfx", output);
	}

	[Fact]
	public void PauseFreezesTheRingsResumeGoesOnAndComingBackOpensThePauseMenu ()
	{
		// pause and resume without tap act on the whole app; coming back reopens the pause menu,
		// which leaves Ring1 frozen.
		string output = Play (freeRound + "tap Pause\nwait 0.3\nshow\ntap Resume\nwait 0.1\nshow\npause\nresume\nwait 0.3\nshow\n");
		string[] shows = Shows (output);
		Assert.Contains ("Title \"ISTIRAHAT\"", shows[0]);
		Assert.DoesNotContain ("GameMenu", shows[1]);
		Assert.Contains ("Title \"ISTIRAHAT\"", shows[2]);
		Assert.Equal (RigidbodyConstraints.FreezeAll, Find ("Ring1").GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void ReplayAndExitGoOnAfterTheInterstitialAndIgnoreRepeatTaps ()
	{
		// Each doubled tap counts once: one interstitial cached and shown per button, one replay
		// event, and two main menu screens, the opening one plus the return after Exit.
		string output = Play (freeRound + "tap Pause\ntap Replay\ntap Replay\nwait 1.2\ntap Pause\ntap Exit\ntap Exit\nwait 0.5\n");
		Assert.Equal (2, Count (output, "Chartboost caches an interstitial"));
		Assert.Equal (2, Count (output, "Chartboost shows an interstitial"));
		Assert.Equal (1, Count (output, "event -/Event_ReplyGame"));
		Assert.Equal (2, Count (output, "screen Screen_MainMenu"));
		Assert.NotNull (Find ("MainMenu"));
	}

	[Fact]
	public void ShareLogsTheEventAndSharesAScreenshotWithTheStoreLink ()
	{
		// Shares from the main menu and the pause menu log different events, and each carries the
		// store link followed by a 480x800 image.
		string output = Play ("wait 0.3\ntap Share\nwait 0.1\ntap Play\nwait 0.5\ntap Free\nwait 1.2\ntap Pause\ntap Share\nwait 0.1\n");
		Assert.Contains ("event -/Event_ShareMainMenuScreenshot", output);
		Assert.Contains ("event -/Event_ShareGameScreenshot", output);
		Assert.Equal (2, Count (output, "details?id=com.example.gimbotair [image 480x800]"));
	}

	[Fact]
	public void CreditsOpenOnceEachLinkOpensAndLogsAndBackReturns ()
	{
		// The doubled Credits tap opens the screen once; each of the four links opens on the phone
		// and logs one Credits event.
		string output = Play ("wait 0.3\ntap Credits\ntap Credits\nwait 0.5\ntap Agate\ntap Pellarix\ntap 8Sounds\ntap Doodle\ntap Back\nwait 0.5\n");
		Assert.Equal (1, Count (output, "screen Screen_Credits"));
		Assert.Equal (4, Count (output, "phone opens"));
		Assert.Equal (4, Count (output, "event Credits/"));
		Assert.Contains ("screen Screen_MainMenu", output.Split ("> tap Back")[1]);
	}

	[Fact]
	public void AudioTurnsSoundOffAndOn ()
	{
		// Sound stays off across Credits and back, clicks then play at volume 0, and the mode
		// menu's Audio button turns it on again, leaving the static playSound true.
		string output = Play ("wait 0.3\ntap Audio\nshow\ntap Credits\nwait 0.5\ntap Back\nwait 0.5\nshow\ntap Play\ntap Audio\nshow\ntap Back\n");
		string[] shows = Shows (output);
		Assert.Contains ("Audio [button audio_off]", shows[0]);
		Assert.Contains ("Audio [button audio_off]", shows[1]);
		Assert.Contains ("sound buttonSfxClick at volume 0", output);
		Assert.Contains ("Audio [button audio_on]", shows[2]);
		Assert.Contains ("sound buttonSfxBack at volume 1", output);
		Assert.True (GameData.playSound);
	}

	[Fact]
	public void BackKeyAsksBeforeLeaving ()
	{
		// "no" keeps the game going for the first snapshot; "yes" quits, so the second show prints
		// nothing and the quit line ends the output.
		string output = Play ("key escape\nwait 0.1\ndialog no\nshow\nkey escape\nwait 0.1\ndialog yes\nshow\n");
		Assert.Equal (2, Count (output, "dialog \"Konfirmasi\": Keluar dari Game?"));
		Assert.Single (Shows (output));
		Assert.EndsWith ("phone quits the game\n", output);
	}

	[Fact]
	public void AnalyticsGetsEachScreenAndEventWithTheTrackingId ()
	{
		string output = Play (menu + "tap TimeLimit\nwait 0.5\n");
		Assert.Contains ("analytics " + GameData.googleAnalyticsTrackID + " screen Screen_MainMenu", output);
		Assert.Contains ("analytics " + GameData.googleAnalyticsTrackID + " event -/Play_TimeLimitMode", output);
	}
}
