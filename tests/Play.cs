/*
 * Plays the game's ScenePlay from a fresh launch as a player would: Start launches, seeds Unity's
 * random generator and types input lines (title, stage, display and menu buttons by number, down
 * and up for the bat, waits), and the tests then read manager fields and the screen text. Every
 * lookup goes by object name on each call, so it reaches the current scene's objects after a test
 * relaunches. Defend steps frames of 1/60 s until a condition holds, swinging if asked at whatever
 * is about to reach the bat. The first tests play the story, challenge, stage-clear, game-over,
 * ending and pause flows; the rest begin at stage 1's start message and call game methods directly
 * to pin scoring, quota, records, enemy filters, bat and torpedo physics, and list bookkeeping
 * across physics steps.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Play in ScenePlay from the start as the player types it, then the rules it rests on.
public class Play : EngineTest
{
	/// <summary>
	/// Nothing is cached: a test that calls Start or Story a second time reloads the scene, and a
	/// kept reference would point at the old scene's object.
	/// </summary>
	static CS_GameManager Gm() { return GameObject.Find("GameManager").GetComponent<CS_GameManager>(); }
	static CS_EnemyManager Em() { return GameObject.Find("EnemyManager").GetComponent<CS_EnemyManager>(); }
	static CS_Earth Earth() { return GameObject.Find("Earth").GetComponent<CS_Earth>(); }
	static CS_Bat Bat() { return GameObject.Find("Bat").GetComponent<CS_Bat>(); }
	static CS_EffectManager Effects() { return GameObject.Find("EffectManager").GetComponent<CS_EffectManager>(); }
	/// <summary>
	/// The play display is reached through the object tagged Canvas, by way of the pGUI_Display
	/// field of its CS_Canvas.
	/// </summary>
	static CS_GUI_Display Display() { return GameObject.FindWithTag("Canvas").GetComponent<CS_Canvas>().pGUI_Display; }
	/// <summary>
	/// thePath is a slash-separated run of names under the display, the same form that the screen
	/// lines use after the root's name.
	/// </summary>
	static string Said(string thePath) { return Display().transform.Find(thePath).GetComponent<Text>().text; }
	/// <summary>
	/// Null once no clone of the item prefab is left; the item tests wait for that to learn that
	/// the item has gone.
	/// </summary>
	static CS_Item Item()
	{
		GameObject go = GameObject.Find("Pf_Item(Clone)");
		return go == null ? null : go.GetComponent<CS_Item>();
	}

	// Launch, seed the randomness, type the lines that start play.
	void Start(int theSeed, params string[] theLines)
	{
		// Seeding after Launch and before the typed lines makes the draws from the first button
		// onward repeat for a given seed, which the seed-picked stages rely on to produce the
		// shots, items and losses that their tests expect.
		Launch();
		UnityEngine.Random.InitState(theSeed);
		Type(theLines);
	}

	// Story stage button N of the title's list (stageNum N), every stage open.
	void Story(int theSeed, int theButton)
	{
		// Saving 28 as the cleared stage opens every stage button before launch. stageNum counts
		// from zero, so Story(2, 4) plays the stage shown as 5 and Story(1, 28) the stage shown as
		// 29.
		Saved("clearedStageNum", 28);
		Start(theSeed, "title 6589", "stage " + theButton, "wait 1");
		Assert.Equal(theButton, Holder().stageNum);
	}

	// The credits' title and copyright lines, as the display words them.
	static string Credit(int theOccasion)
	{
		// The private GetAlienMessage is called by reflection, so the expected credit lines are
		// whatever the display itself writes for the given occasion; the ending test uses
		// occasions 13 and 14.
		return (string)typeof(CS_GUI_Display).GetMethod("GetAlienMessage", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(Display(), new object[] { theOccasion });
	}

	// Every line is on the screen.
	static void Sees(params string[] theLines)
	{
		// The screen is read once; each expected line must be a substring of it, written as path,
		// a colon and the quoted text, with line breaks shown as \n.
		string screen = Shown();
		foreach (string line in theLines) {
			Assert.Contains(line, screen);
		}
	}

	// A panel of the play display is on.
	static bool Showing(string thePath)
	{
		Transform display = Display().transform;
		// Climbs from the panel up to the display, stopping at the first inactive object on the
		// way; the display's own active state is not checked.
		for (Transform t = display.Find(thePath); t != display; t = t.parent) {
			if (!t.gameObject.activeSelf) {
				return false;
			}
		}
		return true;
	}

	// Frames until the condition holds (at most theSeconds). With theSwing, a real swing (down, wait 0.3,
	// up) whenever a torpedo or a thrown rock will reach the middle of the bat within LEAD seconds, about
	// the time that a swing takes to pass over HomeBase.
	const float LEAD = 0.2f;
	/// <summary>
	/// Each loop pass first tests theUntil and then either steps one frame or swings. An object
	/// counts when it is faster than VELOCITY_MIN, heads within about 26 degrees of the centre (0.9
	/// is roughly cos 26°), and will cover its distance past the bat's middle radius in under LEAD.
	/// For example, at speed 800 it triggers once it is within 160 units (800 × 0.2) of that
	/// radius.
	/// </summary>
	static bool Defend(Func<bool> theUntil, float theSeconds = 90f, bool theSwing = true)
	{
		Vector3 centre = ScenePlay.EARTH;
		CS_TorpedoManager tm = GameObject.Find("TorpedoManager").GetComponent<CS_TorpedoManager>();
		for (float t = 0f; t < theSeconds && !theUntil(); t += 1f / 60f) {
			if (theSwing && tm.pTorpedoList.Concat(tm.pRockList).Any(o => {
				Vector3 v = o.GetComponent<Rigidbody>().velocity, d = centre - o.transform.position;
				return CS_Torpedo.VELOCITY_MIN < v.magnitude && 0.9f * v.magnitude * d.magnitude < Vector3.Dot(v, d)
					&& (d.magnitude - (ScenePlay.BAT_FROM + ScenePlay.BAT_TO) / 2f) / v.magnitude < LEAD;
			})) {
				// The swing's typed 0.3 s wait is added to t, so the limit of theSeconds also
				// counts the time spent swinging.
				Type("down", "wait 0.3", "up");
				t += 0.3f;
			} else {
				EngineLoop.Frame();
			}
		}
		// The loop can end on the time limit, so the condition is tested once more to give the
		// result.
		return theUntil();
	}

	// Torpedoes reach the Earth unanswered until the game ends; the game-over buttons unlock a second later.
	static void Lose(string theState = "GAME_OVER")
	{
		// With swinging off, nothing is sent back and the torpedoes bring the game down well
		// within 60 s; the extra 1.1 s covers the second before the buttons unlock.
		Assert.True(Defend(() => Gm().gameState == theState, 60f, false));
		Type("wait 1.1");
	}

	[Fact]
	public void StoryStageGreetsThenAReturnedTorpedoKillsAnAlienForPointsAndQuota()
	{
		// The title button 23652 starts story stage 1 (stageNum 0), the same one InPlay uses by
		// default.
		Start(1, "title 23652", "wait 1");
		Sees("mes_stageStart/EJT_message: \"GREETINGS,\\nTHE EARTH PEOPLE.\"", "score/Text: \"S C O R E : 0\"",
			"stage/Text: \"S T A G E : 1\"", "quota/Text: \"Q U O T A : 1 0 / 1 0\"");
		var torpedoes = GameObject.Find("TorpedoManager").GetComponent<CS_TorpedoManager>().pTorpedoList;
		// No swings yet: the test waits for the first torpedo to move so that it can check where
		// it aims.
		Assert.True(Defend(() => torpedoes.Count > 0 && torpedoes[0].GetComponent<Rigidbody>().velocity != Vector3.zero, 30f, false));
		Transform shot = torpedoes[0].transform;
		// A dot product of the two unit vectors of at least 0.9998 puts the flight within about
		// 1.1 degrees of HomeBase; the top of the range allows for rounding just above 1.
		Assert.InRange(Vector3.Dot(shot.GetComponent<Rigidbody>().velocity.normalized, (ScenePlay.HOMEBASE - shot.position).normalized), 0.9998f, 1.0001f);
		// Swinging is on from here on, so a returned torpedo is what brings the first score.
		Assert.True(Defend(() => Gm().score > 0));
		Assert.Contains(Em().enemyList, o => o.GetComponent<CS_Enemy>().state == CS_Enemy.DYING);
		// The popup reads base points and magnification: 10 points doubled for a returned torpedo.
		Sees("Pf_FloatingScore(Clone)/text: \"10x2\"");
		Type("wait 1");
		// 10 × 2 gives score 20, the quota falls from 10 to 9 for the kill, and the Earth still
		// has all 3 lives.
		Assert.Equal((20, 9, 3), (Gm().score, Gm().quota, Earth().life));
		Sees("score/Text: \"S C O R E : 2 0\"", "quota/Text: \"Q U O T A : 9 / 1 0\"");
		// The popup's animation ends it a second after the kill.
		Assert.DoesNotContain("Pf_FloatingScore", Shown());
	}

	[Fact]
	public void StageClearSavesAndTheNextStageButtonStartsStage2()
	{
		Start(1, "title 23652", "wait 1");
		// Swinging through the stage until the quota is met ends in the first stage-clear state.
		Assert.True(Defend(() => Gm().gameState == "STAGE_CLEAR_1"));
		// In STAGE_CLEAR_1 the clear message is up but its next button is still hidden; it shows
		// only by STAGE_CLEAR_3, which the next wait reaches without swings.
		Assert.True(Showing("mes_stageClear") && !Showing("mes_stageClear/bt_next"));
		Assert.NotNull(GameObject.Find("Main Camera").transform.Find("Pf_Mes_StageClear(Clone)"));
		Assert.True(Defend(() => Gm().gameState == "STAGE_CLEAR_3", 15f, false));
		Sees("mes_stageClear/bt_next/EJT: \"N E X T\\nS T A G E\"");
		PlayerPrefs.Reset();
		// clearedStageNum holds the zero-based stageNum just cleared, which is 0 after stage 1
		// (the ending test sees 29), and highScore_0 holds this run's score.
		Assert.Equal((0, Gm().score), (PlayerPrefs.GetInt("clearedStageNum"), PlayerPrefs.GetInt("highScore_0")));
		// 58854 is the next-stage button, which starts stage 2.
		Type("display 58854", "wait 1");
		Sees("stage/Text: \"S T A G E : 2\"", "mes_stageStart/EJT_message: \"WE ARE YOUR FRIENDS.\"");
	}

	[Fact]
	public void GameOverButtonsContinueForACoinRestartFromStage1AndGoToTheTitle()
	{
		// Button 1 is stageNum 1, shown as stage 2; it opens because stage 1 (stageNum 1 is the
		// one after it) is saved as cleared, and after the start only 1 of the 2 saved coins is
		// left.
		Saved("clearedStageNum", 1);
		Saved("coins", 2);
		Start(2, "title 6589", "stage 1", "wait 1");
		Assert.Equal(1, Holder().coins);
		Lose();
		Assert.Equal(0, Earth().life);
		Sees("mes_gameOver/EJT_message: \"OH, PATHETIC EARTHLINGS...\"", "mes_gameOver/bt_continue/EJT_1: \"1  C O I N\"");
		int kept = Gm().score;
		// 36629 is the continue button: for one coin it restarts the same stage with 3 lives and
		// the score kept.
		Type("display 36629", "wait 1");
		Assert.Equal((0, "STAGE_START", 3, kept), (Holder().coins, Gm().gameState, Earth().life, Gm().score));
		Sees("stage/Text: \"S T A G E : 2\"");

		Lose();
		// With no coins left, continuing opens the no-money cut-in and the game stays over.
		Type("display 36629");
		Assert.True(Holder().open_cutIn_nomoney);
		Assert.Equal("GAME_OVER", Gm().gameState);
		// The menu button and a second's wait lead to 77854, which restarts from stage 1 with the
		// score reset.
		Type("menu 11256", "wait 1.1", "display 77854", "wait 1");
		Assert.Equal((0, "STAGE_START", 0), (Holder().stageNum, Gm().gameState, Gm().score));
		Sees("stage/Text: \"S T A G E : 1\"");

		Lose();
		// From stage 1 the continue button reads free play and works with 0 coins, as the next
		// assert checks.
		Sees("mes_gameOver/bt_continue/EJT_1: \"F R E E  P L A Y\"");
		Type("display 36629", "wait 1");
		Assert.Equal(("STAGE_START", 0), (Gm().gameState, Holder().coins));
		Lose();
		// 45822 leaves for the title scene.
		Type("display 45822", "wait 1");
		Assert.Equal("SceneTitle", SceneName());
	}

	[Fact]
	public void ChallengeWavesThenTheBScreenRecordsSendsTheScoreAndTriesAgain()
	{
		// The title button 94527 starts the challenge mode, where stageNum counts waves from zero
		// and the quota shows as a question mark.
		Start(3, "title 94527", "wait 1");
		Assert.Equal("PHASE_START", Gm().gameState);
		Sees("hiscore/Text: \"H I - S C O R E : 0\"", "stage/Text: \"W A V E : 1\"", "quota/Text: \"Q U O T A : ?\"");
		Assert.True(Defend(() => Holder().stageNum == 1));
		Assert.Equal("PHASE_START", Gm().gameState);
		Sees("stage/Text: \"W A V E : 2\"");
		// A challenge loss ends in GAME_OVER_B rather than GAME_OVER.
		Lose("GAME_OVER_B");
		int score = Gm().score;
		// The saved challenge record starts at 0, so any score beats it and shows the record
		// label.
		Assert.True(Gm().highScoreRenewed && Showing("mes_gameOver_B/EJT_record"));
		Sees("mes_gameOver_B/EJT_score: \"S C O R E : " + Display().SpacedNum(score) + "\"", "mes_gameOver_B/EJT_rank: \"RANK : NAILS\"");
		Assert.Equal(score, PlayerPrefs.GetInt("highScore_1"));

		// 587644 sends the score to the leaderboard; the run's output must log the challenge board
		// and the score, and the score then resets to 0.
		Type("display 587644", "wait 0.2");
		Assert.Contains("Leaderboard " + GPGSIds.leaderboard_challenge_mode + " #1: " + score, output.ToString());
		Assert.Equal(0, Gm().score);
		// 58364 tries again from wave 1 (stageNum 0).
		Type("display 58364", "wait 1");
		Assert.Equal((0, "PHASE_START"), (Holder().stageNum, Gm().gameState));
		// Back at the title, the two title buttons reach the screen that lists the saved challenge
		// record.
		Type("display 45822", "wait 1", "title 12356", "title 6548");
		Sees("achievement/EJT_highScore_1: \"" + score + "\"");
	}

	// The collider that a torpedo was fired past: its thrower's, or the planet's.
	static Collider FiredBy(GameObject theTorpedo)
	{
		// pCollider_parent is private to CS_Torpedo, so it is read by reflection.
		return (Collider)typeof(CS_Torpedo).GetField("pCollider_parent", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(theTorpedo.GetComponent<CS_Torpedo>());
	}
	static CS_TorpedoManager Tm() { return GameObject.Find("TorpedoManager").GetComponent<CS_TorpedoManager>(); }

	// A torpedo fired from one of the colliders and not among those seen before.
	static GameObject NewShot(Collider[] theFrom, GameObject[] theBefore)
	{
		// Null when there is none; the tests pass a snapshot in theBefore so that shots fired
		// earlier are not taken for the new one.
		return Tm().pTorpedoList.FirstOrDefault(t => theFrom.Contains(FiredBy(t)) && !theBefore.Contains(t));
	}

	// A torpedo on its way toward HomeBase.
	static bool Incoming(GameObject theTorpedo)
	{
		// Any velocity with a part toward HomeBase counts, at any angle under 90 degrees.
		return 0f < Vector3.Dot(theTorpedo.GetComponent<Rigidbody>().velocity, ScenePlay.HOMEBASE - theTorpedo.transform.position);
	}

	[Fact]
	public void AnimalsTwirlThrowFromTheirHandsRecoverFromAHitAndBabiesThrowOnTheMothersOrder()
	{
		// Stage 5: the animal twirls an arm with a swish and throws from that hand at the Earth.
		Story(2, 4);
		// Swinging is off until the first throw, so the animal is not hit before it throws.
		Assert.True(Defend(() => Em().animalList.Count == 1, 30f, false));
		CS_Animal animal = Em().animalList[0].GetComponent<CS_Animal>();
		Collider[] body = { animal.ColliderObj.GetComponent<Collider>() };
		Assert.True(Defend(() => NewShot(body, new GameObject[0]) != null, 30f, false));
		GameObject shot = NewShot(body, new GameObject[0]);
		Assert.Contains("[sound] one-shot SE_Twirl", output.ToString());
		// Torpedoes fly on z = 0, so each hand's position is flattened onto that plane before the
		// 30-unit distance test.
		Assert.Contains(new[] { animal.Hand_L, animal.Hand_R }, h => Vector3.Distance(shot.transform.position,
			new Vector3(h.transform.position.x, h.transform.position.y, 0f)) < 30f);
		// After 0.1 s the shot has left the hand and is checked to be heading for HomeBase.
		Type("wait 0.1");
		Assert.True(Incoming(shot));

		// The bat sends its throws back; a hit stuns it, then it recovers and throws again.
		Assert.True(Defend(() => Tm().pTorpedoList.Any(t => FiredBy(t) == body[0] && t.GetComponent<CS_Torpedo>().batHit)));
		Assert.True(Defend(() => animal.life < CS_Animal.DEFAULTLIFE_0));
		// Defend stops on the frame in which life first falls, so the stunned state is seen before
		// any recovery.
		Assert.Equal(CS_Animal.DAMAGE, animal.pState);
		Assert.True(Defend(() => animal.pState == CS_Animal.FLOATING, 5f));
		// Shots already in flight are snapshotted so that only a throw made after the recovery
		// counts.
		GameObject[] before = Tm().pTorpedoList.ToArray();
		Assert.True(Defend(() => NewShot(body, before) != null, 15f));

		// Stage 29: the mother, once hit, orders her babies to throw.
		Story(1, 28);
		Assert.True(Defend(() => Em().animalList.Count > 1, 30f, false));
		CS_Animal mother = Em().animalList[0].GetComponent<CS_Animal>();
		Assert.Equal((4, 1), (mother.type, Em().babyAnimalRaw));
		// The list of babies is built again on each call, since babies of type 3 join the animal
		// list during the wait.
		Func<Collider[]> babies = () => Em().animalList.Select(o => o.GetComponent<CS_Animal>()).Where(a => a.type == 3)
			.Select(a => a.ColliderObj.GetComponent<Collider>()).ToArray();
		Assert.True(Defend(() => NewShot(babies(), new GameObject[0]) != null));
		// A baby's throw is taken as proof that the mother was hit first, so her life is checked
		// to be below its starting value.
		Assert.True(mother.life < CS_Animal.DEFAULTLIFE_4);
	}

	[Fact]
	public void PlanetHolesFireInTurnAtTheEarthAndReturnedTorpedoesKillItToClearTheStage()
	{
		// Stage 10: the planet comes down; one hole fires while the other still reloads.
		Story(29, 9);
		Assert.True(Defend(() => Em().planet != null, 30f, false));
		CS_Planet planet = Em().planet;
		Collider[] shell = { planet.transform.Find("ColliderObj").GetComponent<Collider>() };
		CS_PlanetHole[] holes = { planet.transform.Find("muzzle_0").GetComponent<CS_PlanetHole>(),
			planet.transform.Find("muzzle_1").GetComponent<CS_PlanetHole>() };
		// Waiting until both holes are unready catches the moment when both have fired, before
		// either has reloaded.
		Assert.True(Defend(() => !holes[0].ready && !holes[1].ready, 30f, false));
		Assert.True(Defend(() => NewShot(shell, new GameObject[0]) != null, 5f, false));
		GameObject shot = NewShot(shell, new GameObject[0]);
		Type("wait 0.1");
		Assert.True(Incoming(shot));

		// The bat sends them back, they hit the planet, and its death clears the stage.
		Assert.True(Defend(() => Tm().pTorpedoList.Any(t => FiredBy(t) == shell[0] && t.GetComponent<CS_Torpedo>().batHit)));
		// Swinging returns the planet's shots until its life drops; its death, and the stage clear
		// it brings, follow in the next waits.
		Assert.True(Defend(() => planet.life < CS_Planet.DEFAULTLIFE_0));
		Assert.True(Defend(() => Gm().gameState == "STAGE_CLEAR_1"));
		Assert.Equal((0, CS_Planet.LEAVING), (planet.life, planet.state));
		// Killing the planet alone adds at least POINT_PLANET to the score.
		Assert.True(CS_EnemyManager.POINT_PLANET <= Gm().score);
	}

	[Fact]
	public void SlotStageAndItemsRunFromTheStageButtons()
	{
		// Stage 8: one slot at (0, 900); an alien flies in and takes it; returned torpedoes clear the quota.
		Story(5, 7);
		// Waits until the stage's single slot exists and holds a craft.
		Assert.True(Defend(() => Em().slotList.Count == 1 && Em().slotList[0].GetComponent<CS_Slot>().pEnemy != null));
		Assert.Equal(new Vector3(0f, 900f, 0f), Em().slotList[0].transform.position);
		Assert.True(Defend(() => Gm().gameState == "STAGE_CLEAR_1"));

		// Stage 1 after a life is lost: a swing sends a sinking item flying off and it restores nothing;
		// an item that sinks to the Earth restores the life.
		Start(3, "title 23652", "wait 1");
		// Seed 3 lets a torpedo through while swinging is off, leaving 2 lives, which makes an
		// item appear.
		Assert.True(Defend(() => Earth().life == 2, 30f, false));
		Assert.True(Defend(() => Item() != null && (Item().transform.position - ScenePlay.EARTH).magnitude < 450f));
		// A swing while the item is within 450 units of the Earth hits it and sets it flying.
		Type("down", "wait 0.3", "up");
		Assert.Equal(CS_Item.FLYING, Item().pState);
		Assert.True(Defend(() => Item() == null));
		Assert.Equal(2, Earth().life);
		Start(5, "title 23652", "wait 1");
		Assert.True(Defend(() => Earth().life == 2, 30f, false));
		// With seed 5 and swings, the item sinks to the Earth unhit and gives back the third life.
		Assert.True(Defend(() => Item() != null) && Defend(() => Item() == null));
		Assert.Equal(3, Earth().life);
		Assert.Contains("[sound] one-shot SE_recover", output.ToString());
	}

	[Fact]
	public void LastStagePlanetEndsInTheEndingAndCreditsThenTheTitle()
	{
		// Story(1, 29) is stageNum 29, the stage after the one shown as 29.
		Story(1, 29);
		Sees("mes_stageStart/EJT_message: \"$&%#\"#&!!!\"");
		// Swings typed one after another, as blind as the player: the planet and the aliens take the returns.
		for (int i = 0; i < 100 && (Gm().gameState == "STAGE_START" || Gm().gameState == "PLAYING"); i++) {
			Type("down", "wait 0.3", "up", "wait 0.35");
		}
		CS_Planet planet = Em().planet;
		// The ending starts with the planet at level 2, its life spent and dying.
		Assert.Equal(("ENDING_0", 2, 0, CS_Planet.DYING), (Gm().gameState, planet.level, planet.life, planet.state));
		string[] states = { "ENDING_1", "ENDING_2", "ENDING_3", "CREDIT_0", "CREDIT_1", "CREDIT_2" };
		// Select runs lazily, so ToArray makes each state's wait and read happen in order; after a
		// state begins, 0.1 s passes before its message is read.
		string[] texts = states.Select(s => {
			Assert.True(Defend(() => Gm().gameState == s, 10f, false));
			Type("wait 0.1");
			Assert.True(Showing("mes_ending/EJT_message"));
			return Said("mes_ending/EJT_message");
		}).ToArray();
		Assert.Equal(new[] { "JENNIFER....WE MET AGAIN FINALLY, MY DEAR JENNIFER...", "B...BEAUTIFUL AS ALWAYS, YOU ARE...", "AAHHHH!!",
			Credit(13), Credit(14), "Thank You for Playing." }, texts);
		// After CREDIT_2 the game returns to the clear state that shows the next button.
		Assert.True(Defend(() => Gm().gameState == "STAGE_CLEAR_3", 10f, false));
		Animator cheering = GameObject.Find("Pf_EndPeople(Clone)").transform.Find("root/node_00").GetComponent<Animator>();
		Assert.Equal(("Endpeople_appear", "Endpeople_cheer"), (cheering.states[0], cheering.states[1]));
		Assert.Contains("[sound] play SE_banzai", output.ToString());
		// On the last stage the next button is relabelled as the title screen, and the same button
		// number leads there.
		Sees("mes_stageClear/bt_next/EJT: \"T I T L E\\nS C R E E N\"");
		Type("display 58854", "wait 1");
		// Clearing the last stage saves its stageNum, 29.
		Assert.Equal(("SceneTitle", 29), (SceneName(), PlayerPrefs.GetInt("clearedStageNum")));
	}

	[Fact]
	public void PauseInPlayStopsTimeHidesMessagesRelabelsInJapaneseAndReturnsToTheTitle()
	{
		// 5486 toggles the pause menu: with time at scale 0, five seconds pass without the state
		// moving on and with the start message hidden.
		Start(1, "title 23652", "wait 1", "menu 5486", "wait 5");
		Assert.Equal((0f, false, "STAGE_START"), (Time.timeScale, Showing("mes_stageStart"), Gm().gameState));
		Type("menu 5486");
		Assert.Equal(1f, Time.timeScale);
		Sees("mes_stageStart/EJT_message: \"GREETINGS,\\nTHE EARTH PEOPLE.\"");
		// Pause, 87221 to switch the language to Japanese, unpause: the labels and the message are
		// rewritten in Japanese.
		Type("menu 5486", "menu 87221", "menu 5486");
		Sees("score/Text: \"ス コ ア : 0\"", "stage/Text: \"ス テ ー ジ : 1\"", "quota/Text: \"ノ ル マ : 1 0 / 1 0\"",
			"mes_stageStart/EJT_message: \"地球ノ皆サン、コンニチハ\"");
		// Leaving for the title from the pause menu sets the time scale back to 1.
		Type("menu 5486", "menu 59844", "wait 1");
		Assert.Equal(("SceneTitle", 1f), (SceneName(), Time.timeScale));
	}

	// ===== the rules, in ScenePlay still showing stage 1's (or wave 1's) start message: nothing made yet

	void InPlay(string theButton = "title 23652") { Start(1, theButton, "wait 1"); }

	/// <summary>
	/// The newest effect is the last in effectList; its child named text holds the popup's wording.
	/// </summary>
	static string Floating() { return Effects().effectList.Last().transform.Find("text").GetComponent<Text>().text; }

	[Fact]
	public void QuotaFallsPerKillInPlayAndMagnificationDoublesForAReturnedTorpedoAndForACharger()
	{
		InPlay();
		// During the start message a kill scores but leaves the quota alone; 0 as the second
		// argument doubles 10 to 20.
		Gm().EnemyDied(10, 0, false, Vector3.zero);
		Assert.Equal((20, 10, "10x2"), (Gm().score, Gm().quota, Floating()));
		// Three seconds take the stage from its start message into PLAYING.
		Type("wait 3");
		Assert.Equal("PLAYING", Gm().gameState);
		// Kind 0 and a returned torpedo each double: 10 × 4 adds 40, giving 60, and the quota
		// falls to 9.
		Gm().EnemyDied(10, 0, true, Vector3.zero);
		Assert.Equal((60, 9, "10x4"), (Gm().score, Gm().quota, Floating()));
		// The first kill scores 30 × 2 for the return and the second a plain 30, giving 150 and
		// quota 7.
		Gm().EnemyDied(30, 2, true, Vector3.zero);
		Gm().EnemyDied(30, 1, false, Vector3.zero);
		Assert.Equal((150, 7, "30"), (Gm().score, Gm().quota, Floating()));
		// A plain 30 plus the animal's 800 gives 980, while the quota falls by only one over the
		// two calls.
		Gm().EnemyDied(30, 3, false, Vector3.zero);
		Gm().AnimalDied(1, Vector3.zero);
		Assert.Equal((980, 6, "800"), (Gm().score, Gm().quota, Floating()));
		Sees("quota/Text: \"Q U O T A : 6 / 1 0\"");
		// With one left to go, the next kill meets the quota, clears the stage and saves stageNum
		// 0.
		Gm().quota = 1;
		Gm().EnemyDied(10, 2, false, Vector3.zero);
		Assert.Equal(("STAGE_CLEAR_1", 0), (Gm().gameState, PlayerPrefs.GetInt("clearedStageNum")));

		// Challenge: no quota; ten kills end the wave.
		InPlay("title 94527");
		for (int i = 0; i < 10; i++) {
			Gm().EnemyDied(10, 2, false, Vector3.zero);
		}
		// The tenth kill ends the wave but the wave count rises only after a short wait, here 0.1
		// s.
		Assert.Equal((-1, 0), (Gm().quota, Holder().stageNum));
		Type("wait 0.1");
		Assert.Equal((1, "PHASE_START"), (Holder().stageNum, Gm().gameState));
		// The fight goes on under the next wave's banner: an animal killed there dies and scores.
		Em().MakeAnimal(2);
		CS_Animal kid = Em().animalList.Last().GetComponent<CS_Animal>();
		int score = Gm().score;
		// Two hits finish this animal while the new wave's banner is up; it still dies and adds
		// points.
		kid.Damage(Vector3.down, true, false);
		kid.Damage(Vector3.down, true, false);
		Assert.Equal((CS_Animal.DYING, "PHASE_START"), (kid.pState, Gm().gameState));
		Assert.True(score < Gm().score);
	}

	[Fact]
	public void GameOverRecordsTheStoryHighScoreAndTheChallengeRecordOnlyWhenBeaten()
	{
		Saved("highScore_0", 50);
		foreach (int score in new[] { 40, 70 }) {
			InPlay();
			// The score is set before the game ends; a kill made after the game is over adds
			// nothing, so the score stays as set and the saved story record becomes the larger of
			// the two.
			Gm().score = score;
			Gm().SetGameState("GAME_OVER");
			Gm().EnemyDied(10, 0, false, Vector3.zero);
			Assert.Equal((score, Math.Max(score, 50)), (Gm().score, PlayerPrefs.GetInt("highScore_0")));
		}
		Saved("highScore_1", 100);
		foreach (int score in new[] { 90, 150 }) {
			InPlay("title 94527");
			Gm().score = score;
			Gm().SetGameState("GAME_OVER");
			// A challenge run ends in GAME_OVER_B and marks a new record only when the saved 100
			// is beaten.
			Assert.Equal(("GAME_OVER_B", score > 100, score > 100), (Gm().gameState, Gm().highScoreRenewed, Showing("mes_gameOver_B/EJT_record")));
			Assert.Equal(Math.Max(score, 100), PlayerPrefs.GetInt("highScore_1"));
		}
		// Across all four game overs, the high-score jingle appears in the output exactly once,
		// for the challenge score of 150.
		Assert.Single(output.ToString().Split('\n'), l => l.Contains("Jingle_highscore"));
	}

	[Fact]
	public void GetEnemyNumAndGetRandomEnemyFilterByKindLevelSlotDyingAndReadiness()
	{
		InPlay();
		CS_EnemyManager em = Em();
		// Four crafts: e0 (kind 0, level 0), e1 (kind 0, level 1, killed below), e2 (kind 1, level
		// 0), and e3 (kind 0, level 0) in a slot; -1 means any.
		em.MakeEnemy(0, 0, new Vector3(-200f, 600f, 0f), new Vector3(-200f, 600f, 0f));
		em.MakeEnemy(0, 1, new Vector3(200f, 600f, 0f), new Vector3(200f, 600f, 0f));
		em.MakeEnemy(1, 0, new Vector3(0f, 700f, 0f), new Vector3(0f, 700f, 0f));
		em.RollOutSlots(1, 0, 0, 0, 0f, 900f, 0f);
		em.MakeEnemyForSlot(0, 0, 0, CS_Enemy.APPEAR_UE);
		CS_Enemy[] e = em.enemyList.Select(o => o.GetComponent<CS_Enemy>()).ToArray();
		e[1].Die(2);
		// Traced: all 4 counting the dying one; 3 of kind 0; 1 at level 1; with third argument 1,
		// the three made without a slot; with 2, the slotted one; true leaves out the dying one;
		// and 2 alive of kind 0 and level 0.
		Assert.Equal(new[] { 4, 3, 1, 3, 1, 3, 2 }, new[] { em.GetEnemyNum(-1, -1, 0), em.GetEnemyNum(0, -1, 0), em.GetEnemyNum(-1, 1, 0),
			em.GetEnemyNum(-1, -1, 1), em.GetEnemyNum(-1, -1, 2), em.GetEnemyNum(-1, -1, 0, true), em.GetEnemyNum(0, 0, 0) });
		// The pick is random, so each check is repeated five times to show that the filter, not
		// luck, gives the craft.
		for (int i = 0; i < 5; i++) {
			Assert.Same(e[0], em.GetRandomEnemy(-1, true, 0));
			Assert.Same(e[2], em.GetRandomEnemy(1, false, 0));
			Assert.Same(e[3], em.GetRandomEnemy(-1, false, 2));
			Assert.Same(e[3], em.GetRandomEnemy(-1, false, 3));
			Assert.NotSame(e[3], em.GetRandomEnemy(-1, false, 1));
		}
		// No craft is of kind 2, so the pick is null.
		Assert.Null(em.GetRandomEnemy(2, false, 0));
	}

	[Fact]
	public void AnArmThrowsOnTheAskedTwirlAndNotBeforeFromItsHand()
	{
		InPlay();
		Type("wait 3");
		Em().MakeAnimal(4);
		CS_Animal mother = Em().animalList.Last().GetComponent<CS_Animal>();
		Animator arms = mother.Model.GetComponent<Animator>();
		Collider[] body = { mother.ColliderObj.GetComponent<Collider>() };
		// Asks the left arm to throw after a count of 3; each TWIRL_COUNT_L event counts one
		// twirl.
		mother.ThrowCommand(true, 3);
		mother.AnimationEventHandler("TWIRL_COUNT_L");
		mother.AnimationEventHandler("TWIRL_COUNT_L");
		// After two counts the throw flag is still false; the third sets it.
		Assert.Equal((object)false, arms.parameters["throw_L"]);
		mother.AnimationEventHandler("TWIRL_COUNT_L");
		Assert.Equal((object)true, arms.parameters["throw_L"]);
		// At the end of the twirl the arm throws, from the left hand.
		Assert.True(Defend(() => NewShot(body, new GameObject[0]) != null, 1f, false));
		Vector3 hand = mother.Hand_L.transform.position;
		Assert.True(Vector3.Distance(new Vector3(hand.x, hand.y, 0f), NewShot(body, new GameObject[0]).transform.position) < 30f);
	}

	[Fact]
	public void PlanetTakesTheReadyHoleWhoseFireMakesOneTorpedoOnZ0AndReadyReopensIt()
	{
		InPlay();
		Type("wait 3");
		Em().MakePlanet(0);
		CS_Planet planet = Em().planet;
		CS_PlanetHole[] holes = { planet.transform.Find("muzzle_0").GetComponent<CS_PlanetHole>(),
			planet.transform.Find("muzzle_1").GetComponent<CS_PlanetHole>() };
		// Each Fire takes a ready hole: hole 0 first, then hole 1, and with neither ready the
		// third call returns false.
		Assert.True(planet.Fire(CS_Planet.TAMASPEED_0, 0));
		Assert.Equal((false, true), (holes[0].ready, holes[1].ready));
		Assert.True(planet.Fire(CS_Planet.TAMASPEED_0, 0));
		Assert.False(holes[1].ready);
		Assert.False(planet.Fire(CS_Planet.TAMASPEED_0, 0));

		int count = Tm().pTorpedoList.Count;
		// The hole's FIRE animation event makes exactly one torpedo, placed at the hole flattened
		// onto z = 0, with one particle system under the hole.
		holes[1].AnimationEventHandler("FIRE");
		Assert.Equal(count + 1, Tm().pTorpedoList.Count);
		Vector3 at = holes[1].hole.transform.position;
		Assert.Equal(new Vector3(at.x, at.y, 0f), Tm().pTorpedoList.Last().transform.position);
		Assert.Single(holes[1].GetComponentsInChildren<ParticleSystem>());

		// READY, after a short wait, makes the hole ready again, hides it and removes its
		// particles, so the next Fire can take it.
		holes[1].AnimationEventHandler("READY");
		Type("wait 0.02");
		Assert.True(holes[1].ready && !holes[1].hole.activeSelf);
		Assert.Empty(holes[1].GetComponentsInChildren<ParticleSystem>(true));
		Assert.True(planet.Fire(CS_Planet.TAMASPEED_0, 0));
		Assert.Equal((false, false), (holes[0].ready, holes[1].ready));
	}

	[Fact]
	public void OptionalFireChargesOnlyAPiyoReadyToFire()
	{
		InPlay();
		CS_EnemyManager em = Em();
		// With no crafts this call charges nothing.
		em.OptionalFire(1);
		em.MakeEnemy(1, 0, new Vector3(0f, 700f, 0f), new Vector3(0f, 700f, 0f));
		em.MakeEnemy(0, 0, new Vector3(100f, 600f, 0f), new Vector3(100f, 600f, 0f));
		em.enemyList[1].GetComponent<CS_Enemy>().Die(2);
		em.OptionalFire(1);
		// Neither the kind 1 craft nor the dying one is charged; both keep their states.
		Assert.Equal(new[] { CS_Enemy.LEVITATION, CS_Enemy.DYING }, em.enemyList.Select(o => o.GetComponent<CS_Enemy>().state));
		em.MakeEnemy(0, 0, new Vector3(100f, 600f, 0f), new Vector3(100f, 600f, 0f));
		em.OptionalFire(1);
		// A live kind 0 craft is charged and carries the charge effect as a child.
		Assert.Equal(CS_Enemy.CHARGING, em.enemyList[2].GetComponent<CS_Enemy>().state);
		Assert.NotNull(em.enemyList[2].transform.Find("Pf_Charge_curve(Clone)"));
		// The log line is written once per call, three in all, whether or not anything charged.
		Assert.Equal(3, output.ToString().Split('\n').Count(l => l == "禁じられたオプショナルファイアを発射"));
	}

	[Fact]
	public void BatSwingsHoldsReturnsAndTakesPressesOnlyWhenReady()
	{
		InPlay();
		CS_Bat bat = Bat();
		// A ready bat rests at 130 degrees; a full swing ends at -130 and holds there while the
		// button stays down.
		Assert.Equal((CS_Bat.READY, 130f), (bat.pState_swing, bat.pRotation));
		Type("down");
		Assert.Equal(CS_Bat.GO, bat.pState_swing);
		Type("wait 0.3");
		Assert.Equal((CS_Bat.STAY, -130f), (bat.pState_swing, bat.pRotation));
		Type("wait 0.5");
		Assert.Equal(CS_Bat.STAY, bat.pState_swing);
		// Pressing again while it holds sends it back, and 0.4 s later it is ready at 130 again.
		Type("up", "down");
		Assert.Equal(CS_Bat.BACK, bat.pState_swing);
		Type("up", "wait 0.4");
		Assert.Equal((CS_Bat.READY, 130f), (bat.pState_swing, bat.pRotation));

		// A tap: the swing runs out of speed and goes back without holding.
		Type("down", "up");
		// Twelve frames, read one at a time, catch the short swing: it turns back before reaching
		// 0 degrees and never holds.
		var seen = Enumerable.Range(0, 12).Select(i => { Frames(1); return (bat.pState_swing, bat.pRotation); }).ToList();
		Assert.Contains(seen, s => s.Item1 == CS_Bat.BACK);
		Assert.DoesNotContain(seen, s => s.Item1 == CS_Bat.STAY || s.Item2 < 0f);
		Assert.Equal((CS_Bat.READY, 130f), seen.Last());

		// In a laser the held bat creeps 20 degrees a second; leaving it, the button decides GO or BACK.
		Type("down");
		bat.LazerHit(true);
		float at = bat.pRotation;
		Type("wait 0.5");
		Assert.Equal(CS_Bat.LAZERGO, bat.pState_swing);
		// At 20 degrees a second, 0.5 s of laser should move the held bat about 10 degrees; the
		// range allows one frame either way.
		Assert.InRange(at - bat.pRotation, 9f, 11f);
		bat.LazerHit(false);
		// When the laser ends, a button still held gives GO, while a released one gives BACK.
		Assert.Equal(CS_Bat.GO, bat.pState_swing);
		bat.LazerHit(true);
		Type("up");
		bat.LazerHit(false);
		Assert.Equal(CS_Bat.BACK, bat.pState_swing);

		bat.pRotation = 0f;
		// GetNormal points up at 0 degrees and right at 90, so the rotation turns the normal
		// clockwise.
		Assert.True(Vector3.Distance(Vector3.up, bat.GetNormal()) < 1e-5f);
		bat.pRotation = 90f;
		Assert.True(Vector3.Distance(Vector3.right, bat.GetNormal()) < 1e-5f);
	}

	[Fact]
	public void ATorpedoOffTheBatReflectsUpward18TimesFasterAtLeast500AndBecomesTheBatsShot()
	{
		InPlay();
		Type("wait 3");
		CS_TorpedoManager tm = GameObject.Find("TorpedoManager").GetComponent<CS_TorpedoManager>();
		Collider bat = GameObject.Find("Bat/batCollider").GetComponent<Collider>();
		// The bat's trigger meeting a torpedo, as the physics step sends it (CS_Torpedo.OnTriggerEnter).
		Func<float, Vector3, Vector3> hit = (theRotation, theVelocity) => {
			// The torpedo is made by the Earth's collider and then hit by the bat, so the test can
			// check it changes hands to the bat's layer.
			tm.MakeTorpedo(Earth().GetComponent<Collider>(), new Vector3(0f, 600f, 0f), 40000, 0);
			GameObject torpedo = tm.pTorpedoList.Last();
			torpedo.GetComponent<Rigidbody>().velocity = theVelocity;
			Bat().pRotation = theRotation;
			torpedo.SendMessage("OnTriggerEnter", bat);
			Assert.True(torpedo.GetComponent<CS_Torpedo>().batHit);
			Assert.Equal(LayerMask.NameToLayer("TorpedoB"), torpedo.layer);
			return torpedo.GetComponent<Rigidbody>().velocity;
		};
		// Speed is multiplied by 1.8 (800 gives 1440, 1000 gives 1800) with a floor of 500 (100 ×
		// 1.8 = 180 gives 500); at -45 degrees a downward shot reflects straight left, and at 90
		// degrees the mirrored (0.6, -0.8) leaves as (0.6, 0.8), going up.
		Assert.True(Vector3.Distance(new Vector3(-1440f, 0f, 0f), hit(-45f, new Vector3(0f, -800f, 0f))) < 0.1f);
		Assert.True(Vector3.Distance(new Vector3(1080f, 1440f, 0f), hit(90f, new Vector3(-600f, -800f, 0f))) < 0.1f);
		Assert.True(Vector3.Distance(new Vector3(0f, 500f, 0f), hit(-90f, new Vector3(0f, -100f, 0f))) < 0.1f);

		// A moon keeps the side that the bat's face looks to, its slant cut to 1/8 and at most 45 degrees,
		// turned 30 degrees, at 4 times its speed.
		Func<float, Vector3> moonHit = theRotation => {
			tm.MakeMoon(Earth().GetComponent<Collider>(), new Vector3(0f, 600f, 0f));
			GameObject moon = tm.pRockList.Last();
			moon.GetComponent<Rigidbody>().velocity = new Vector3(0f, -300f, 0f);
			Bat().pRotation = theRotation;
			moon.SendMessage("OnTriggerEnter", bat);
			return moon.GetComponent<Rigidbody>().velocity;
		};
		Quaternion turn = Quaternion.AngleAxis(30f, Vector3.forward);
		// The speed of 300 becomes 1200. At -30 degrees the face's slant of -0.5 is cut to -0.5/8;
		// at -85 the cut slant still passes 45 degrees and is held to it, before the 30-degree
		// turn.
		Assert.True(Vector3.Distance(turn * new Vector3(-0.5f / 8f, Mathf.Sqrt(0.75f), 0f).normalized * 1200f, moonHit(-30f)) < 0.5f);
		Assert.True(Vector3.Distance(turn * new Vector3(-1f, 1f, 0f).normalized * 1200f, moonHit(-85f)) < 0.5f);

		// A moon that runs into a dying craft does not kill it again.
		Em().MakeEnemy(0, 0, new Vector3(0f, 900f, 0f), new Vector3(0f, 900f, 0f));
		// The craft is already dying when the moon appears on it, so its score must not change
		// over the next 0.05 s.
		Em().enemyList.Last().GetComponent<CS_Enemy>().Die(2);
		int score = Gm().score;
		tm.MakeMoon(Earth().GetComponent<Collider>(), new Vector3(0f, 900f, 0f));
		Type("wait 0.05");
		Assert.Equal(score, Gm().score);

		// One erased in FixedUpdate (off the screen) still meets the Earth in that physics step: no second erase.
		tm.MakeTorpedo(bat, new Vector3(0f, 100f, 0f), 40000, 0);
		GameObject gone = tm.pTorpedoList.Last();
		int count = tm.pTorpedoList.Count;
		// Erase already removes the torpedo from the list; the Earth contact after it must neither
		// remove it again nor cost a life.
		gone.GetComponent<CS_Torpedo>().Erase();
		gone.SendMessage("OnTriggerEnter", Earth().GetComponent<Collider>());
		Assert.Equal((count - 1, 3), (tm.pTorpedoList.Count, Earth().life));
	}

	[Fact]
	public void EarthLosesLifeOnlyInPlayRecoversUpTo3AndEndsTheGameAt0()
	{
		InPlay();
		CS_Earth earth = Earth();
		Animator look = earth.GetComponent<Animator>();
		earth.Damage();
		Assert.Equal(3, earth.life);
		Type("wait 3");
		earth.Damage();
		Assert.Equal((2, (object)2), (earth.life, look.parameters["life"]));
		earth.Recover();
		earth.Recover();
		Assert.Equal((3, (object)3), (earth.life, look.parameters["life"]));
		for (int i = 0; i < 30; i++) {
			earth.LazerHit(true, Vector3.zero);
		}
		Assert.Equal(3, earth.life);
		earth.LazerHit(true, Vector3.zero);
		Assert.Equal(2, earth.life);
		earth.Damage();
		earth.Damage();
		Assert.Equal((0, "GAME_OVER", "Earth_explode"), (earth.life, Gm().gameState, look.states[0]));
		Assert.False(earth.GetComponent<Collider>().enabled || earth.transform.Find("atmosphere_ugui").gameObject.activeSelf);
		earth.Recover();
		Assert.Equal(0, earth.life);
	}

	[Fact]
	public void EffectAndExplosionListsRenumberWhenOneLeavesSoTheRightOneIsErasedLater()
	{
		InPlay();
		CS_EffectManager fm = Effects();
		CS_ExplosionManager xm = GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>();
		// Both managers start from empty lists, so the copied arrays index only what this test
		// makes.
		fm.Reset();
		xm.Reset();
		xm.MakeExplosion(10, Vector3.zero);
		xm.MakeExplosion(0, Vector3.zero);
		xm.MakeExplosion(10, Vector3.zero);
		GameObject[] x = xm.explosionList.ToArray();
		fm.MakeFloatingScore(Vector3.zero, 10, 1);
		fm.MakeEffectUnderParent(10, GameObject.Find("Main Camera").transform);
		fm.MakeFloatingScore(Vector3.zero, 20, 2);
		GameObject[] f = fm.effectList.ToArray();
		// Only the middle effect is set to end early; the later assert checks it left the list and
		// that the right neighbour is still there to be erased.
		f[1].GetComponent<CS_Effect>().lifeTime = 0.1f;
		Type("wait 0.5");
		Assert.Equal(new[] { f[0], f[2] }, fm.effectList);
		f[2].GetComponent<CS_FloatingScore>().Erase();
		Assert.Equal(new[] { f[0] }, fm.effectList);
		fm.ExitAll();
		fm.Reset();
		// A slow frame runs several physics steps: the explosion that ends in one of them leaves the list once.
		Time.timeScale = 10f;
		Type("wait 0.26");
		Time.timeScale = 1f;
		Assert.Equal(new[] { x[0], x[2] }, xm.explosionList);
		x[2].GetComponent<CS_Explosion>().Erase();
		Assert.Equal(new[] { x[0] }, xm.explosionList);
		xm.Reset();
		Type("wait 0.1");
		// After the resets and a frame, both lists are empty and the remaining objects compare
		// equal to null.
		Assert.True(fm.effectList.Count == 0 && xm.explosionList.Count == 0 && f[0] == null && x[0] == null);
	}

	[Fact]
	public void WhatEndsInAFrameOfSeveralPhysicsStepsLeavesItsListOnceAndTheNextStaysListed()
	{
		InPlay();
		Type("wait 3");
		CS_EnemyManager em = Em();
		CS_TorpedoManager tm = Tm();
		Collider bat = GameObject.Find("Bat/batCollider").GetComponent<Collider>();
		// The first of each pair ends in the first steps: off the screen, dying, or fallen below its line.
		tm.MakeTorpedo(bat, new Vector3(0f, -3000f, 0f), 40000, 0);
		tm.MakeTorpedo(bat, new Vector3(350f, 500f, 0f), 40000, 0);
		tm.MakeRockShard(new Vector3(0f, -3000f, 0f), Vector3.zero, true);
		tm.MakeRockShard(new Vector3(300f, 100f, 0f), Vector3.zero, true);
		em.MakeEnemy(0, 0, new Vector3(-200f, 600f, 0f), new Vector3(-200f, 600f, 0f));
		em.MakeEnemy(0, 0, new Vector3(200f, 600f, 0f), new Vector3(200f, 600f, 0f));
		em.MakeSlot(2, 0f, -400f, 0, 0, 0, 0f, 0f, 0f);
		em.MakeSlot(0, 0f, 900f, 0, 0, 0, 0f, 0f, 0f);
		em.MakeAnimal(2);
		em.MakeAnimal(2);
		GameObject[] torpedoes = tm.pTorpedoList.ToArray(), shards = tm.pRockShardList.ToArray(), animals = em.animalList.ToArray();
		GameObject[] enemies = em.enemyList.Skip(em.enemyList.Count - 2).ToArray(), slots = em.slotList.ToArray();
		enemies[0].GetComponent<CS_Enemy>().Die(2);
		animals[0].GetComponent<CS_Animal>().Die();
		// Scale 10 makes each frame cover several physics steps, the case in which a double
		// removal could happen.
		Time.timeScale = 10f;
		Type("wait 0.05");
		Assert.Equal(new[] { torpedoes[1] }, tm.pTorpedoList);
		Assert.Equal(shards.Skip(3), tm.pRockShardList);
		Assert.Equal(new[] { slots[1] }, em.slotList);
		Assert.True(!em.enemyList.Contains(enemies[0]) && em.enemyList.Contains(enemies[1]));
		// A shard erased in its step that still meets an animal in that physics step is not erased twice.
		shards[3].GetComponent<CS_RockShard>().Erase();
		// The shard is erased first, and the animal contact that follows in the same step must not
		// remove it from the list a second time.
		shards[3].SendMessage("OnTriggerEnter", animals[1].GetComponent<CS_Animal>().ColliderObj.GetComponent<Collider>());
		Assert.Equal(shards.Skip(4), tm.pRockShardList);
		Type("wait 0.2");
		Time.timeScale = 1f;
		Assert.Equal(new[] { animals[1] }, em.animalList);

		// A rock that the bat shatters and that meets the Earth in a later step of that frame hurts
		// nothing and does not shatter again.
		em.MakeEnemy(1, 0, new Vector3(-300f, 700f, 0f), new Vector3(-300f, 700f, 0f));
		em.MakeEnemy(1, 0, new Vector3(300f, 700f, 0f), new Vector3(300f, 700f, 0f));
		GameObject[] rocks = tm.pRockList.ToArray();
		int pieces = tm.pRockShardList.Count, life = Earth().life;
		rocks[0].SendMessage("OnTriggerEnter", bat);
		rocks[0].SendMessage("OnTriggerEnter", Earth().GetComponent<Collider>());
		// The bat shatters the rock into 3 shards; meeting the Earth afterward costs no life and
		// makes no more shards.
		Assert.Equal((life, pieces + 3), (Earth().life, tm.pRockShardList.Count));
		Assert.Equal(new[] { rocks[1] }, tm.pRockList);
		// Two torpedoes meeting one smoke screen in one physics step shatter it once.
		em.MakeEnemy(1, 1, new Vector3(-100f, 800f, 0f), new Vector3(-100f, 800f, 0f));
		em.MakeEnemy(1, 1, new Vector3(100f, 800f, 0f), new Vector3(100f, 800f, 0f));
		GameObject[] smoke = tm.pRockList.Skip(1).ToArray();
		// Kind 1 crafts of level 1 make smoke screens; two hits in one step take out the first
		// screen only once.
		smoke[0].GetComponent<CS_Rock>().TorpedoHit(Vector3.down, false);
		smoke[0].GetComponent<CS_Rock>().TorpedoHit(Vector3.down, false);
		Assert.Equal(new[] { rocks[1], smoke[1] }, tm.pRockList);
	}

	[Fact]
	public void TheMotherStepsDownItsPhasesOneLifeAtATime()
	{
		InPlay();
		Type("wait 3");
		Em().MakeAnimal(4);
		CS_Animal mother = Em().animalList.Last().GetComponent<CS_Animal>();
		for (int i = 0; i < 3; i++) {
			// Three hits, one life each, leave the mother at 4, as the assert below shows.
			mother.Damage(Vector3.down, true, false);
		}
		// At life 4 the first phase hands over to the second, which holds while life stays above 3.
		Assert.True(Defend(() => mother.floatingActionLevel == 202, 30f, false));
		Type("wait 1");
		Assert.Equal((4, 202), (mother.life, mother.floatingActionLevel));
	}

	[Fact]
	public void SlotsThatGoFreeTheirCraftsDroppingOrAnchoredAndLetTheDyingDie()
	{
		InPlay();
		CS_EnemyManager em = Em();
		for (int i = 0; i < 3; i++) {
			em.MakeSlot(0, 200f * i - 200f, 900f, 0, 0, 0, 0f, 0f, 0f);
		}
		// Craft 0 uses appearance mode 3, which after 0.2 s is appearing in APPEAR_OVER; the other
		// two come in from above.
		em.MakeEnemyForSlot(0, 0, 0, 3);
		em.MakeEnemyForSlot(0, 0, 1, CS_Enemy.APPEAR_UE);
		em.MakeEnemyForSlot(0, 0, 2, CS_Enemy.APPEAR_UE);
		CS_Enemy[] crafts = em.enemyList.Select(o => o.GetComponent<CS_Enemy>()).ToArray();
		Type("wait 0.2");
		Assert.Equal((CS_Enemy.APPEARING, CS_Enemy.APPEAR_OVER), (crafts[0].state, crafts[0].mode));
		crafts[2].Die(2);
		// As a new wave does.
		em.ClearSlotList();
		Type("wait 0.4");
		foreach (CS_Enemy craft in crafts.Take(2)) {
			Assert.Equal((CS_Enemy.LEVITATION, CS_Enemy.WONDERING, false), (craft.state, craft.mode, craft.GetComponent<Rigidbody>().isKinematic));
		}
		Assert.Equal(new[] { crafts[0].gameObject, crafts[1].gameObject }, em.enemyList);
	}

	[Fact]
	public void APlanetThatLosesItsLastLifeToTheBatOrTheEarthLeavesOrDiesInsteadOfBouncing()
	{
		InPlay();
		Type("wait 3");
		Em().MakePlanet(0);
		CS_Planet planet = Em().planet;
		// With one life left, a bat hit sends a level 0 planet away.
		planet.life = 1;
		planet.BatHit();
		Type("wait 0.5");
		Assert.Equal((0, CS_Planet.LEAVING), (planet.life, planet.state));

		InPlay();
		Type("wait 3");
		Em().MakePlanet(2);
		planet = Em().planet;
		// With one life left, hitting the Earth makes a level 2 planet die.
		planet.life = 1;
		planet.EarthHit();
		Type("wait 0.5");
		Assert.Equal((0, CS_Planet.DYING), (planet.life, planet.state));
	}

	[Fact]
	public void DspNumberPutsDigitsLowestFirstAndPadsOrHidesTheRest()
	{
		InPlay();
		var digits = new GameObject("digits");
		// Sprites named n0 to n9 let each digit slot be read back by its sprite's name.
		Sprite[] sprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "n" + i }).ToArray();
		Func<int, int, bool, string> show = (theKeta, theNum, theZero) => {
			Display().DspNumber(theKeta, theNum, digits, sprites, theZero);
			return string.Join(" ", Enumerable.Range(0, 4).Select(i => digits.transform.Find("keta_" + i).gameObject)
				.Select(k => k.activeSelf ? k.GetComponent<Image>().sprite.name : "-"));
		};
		// keta_0 holds the lowest digit; digits past the number are hidden unless zero padding is
		// asked for, a lone 0 still shows, and inner zeros (105) are shown even without padding.
		Assert.Equal("n2 n4 - -", show(4, 42, false));
		Assert.Equal("n2 n4 n0 n0", show(4, 42, true));
		Assert.Equal("n0 - - -", show(4, 0, false));
		Assert.Equal("n5 n0 n1 -", show(3, 105, false));
	}
}
