/*
 * xUnit tests of the game's scripts, each building a host through Play's Start or Stage helpers
 * and driving it with command strings passed to Do: "run" with seconds, "send" with an object and
 * a method, "set" with a path, component, field and value, plus "stage", "alert" and "quality".
 * Between commands a test reads the scene back through the helpers O, Active, Text, Sprite,
 * Slider, Body and Car, and through static state such as Application.loadedLevelName,
 * Time.timeScale, Sound.isON and rates. A test that passes a file from Path.GetTempFileName starts
 * from that new empty file and may read or rewrite the saved preferences directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job, through the example host's levels and the engine stand-in's frames.</summary>
public class JobTests
{
	[Fact]
	public void StartUp_shows_each_screen_for_two_seconds_then_a_language_loads_the_menu()
	{
		Host host = Start();
		// The first screen is still shown at 1.9 s and gone at 2.1 s, then the loading bar lasts 2
		// s more, so the language bar is up by 4.1 s.
		Do(host, "run 1.9");
		Assert.True(Active("UI/SeriousScreen"));
		Do(host, "run 0.2");
		Assert.False(Active("UI/SeriousScreen"));
		Assert.True(Active("UI/LoadingBar"));
		Do(host, "run 2");
		Assert.False(Active("UI/LoadingBar"));
		Assert.True(Active("UI/LangBar/DE"));
		Do(host, "send Lang OnClickDE", "run 0.1");
		Assert.Equal(LangId.DE, Lang.GetCurrentLang());
		Assert.Equal("Menus_Principaux", Application.loadedLevelName);
	}

	[Fact]
	public void Explanation_panel_shows_the_chosen_languages_text()
	{
		Host host = Start();
		// The 4.1 s covers the two start-up screens timed in the first test; FR is picked so that
		// the title checked below is the French text.
		Do(host, "run 4.1", "send Lang OnClickFR", "run 0.1", "stage 1", "send Stage OnClickStartScreen", "send Stage OnClickSangles");
		Assert.True(Active("UI/Explanation"));
		Assert.Equal("TENSION DES SANGLES", Text("UI/Explanation/Title"));
	}

	[Fact]
	public void Trailer_choice_is_kept_between_runs_and_shown_in_a_stage()
	{
		string prefs = Path.GetTempFileName();
		Stage(2, prefs);
		// After a stage 2 run on an empty preferences file, the saved trailer line holds the first
		// choice and the SpriteRemorqueNorm sprite is the one shown.
		Assert.Contains("Truck\t1/", File.ReadAllLines(prefs));
		Assert.True(Active("Truck/remorque_boite/remorque_main/SpriteRemorqueNorm"));
		Assert.False(Active("Truck/remorque_boite/remorque_main/SpriteRemorqueFrigo"));

		// Only that saved line is changed to the second choice before a new run, which must then
		// show SpriteRemorqueFrigo instead.
		File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l == "Truck\t1/" ? "Truck\t2/" : l));
		Stage(2, prefs);
		Assert.True(Active("Truck/remorque_boite/remorque_main/SpriteRemorqueFrigo"));
		Assert.False(Active("Truck/remorque_boite/remorque_main/SpriteRemorqueNorm"));
	}

	[Fact]
	public void Stage1_counts_each_check_once_and_ends_on_the_results_with_stage2_unlocked()
	{
		string prefs = Path.GetTempFileName();
		Host host = Stage(1, prefs);
		// Deflecteur is clicked twice but counts once: after three distinct checks, each closed
		// with OnClickExplanation, the results screen must still be hidden.
		Do(host, "send Stage OnClickDeflecteur", "send Stage OnClickDeflecteur", "send Stage OnClickExplanation",
			"send Stage OnClickPression", "send Stage OnClickExplanation", "send Stage OnClickSangles", "send Stage OnClickExplanation");
		Assert.False(Active("UI/ResultsScreen"));
		// Clicks take no time, so the chrono reads 30 + 1 = 31 s when the fourth check's
		// explanation closes and ends the stage.
		Do(host, "run 30", "send Stage OnClickLubri", "run 1", "send Stage OnClickExplanation");
		Assert.True(Active("UI/ResultsScreen"));
		Assert.False(Active("UI/InGameUI"));
		Assert.StartsWith("0'31\"", Text("UI/ResultsScreen/Results/Time/Text"));
		Assert.True(Sprite("UI/ResultsScreen/Stars/Star3"));
		// Another 5 s on the results screen leaves the time at 0'31", so the chrono stops once the
		// results appear.
		Do(host, "run 5");
		Assert.StartsWith("0'31\"", Text("UI/ResultsScreen/Results/Time/Text"));

		// A fresh host on the same preferences file loads the saved rates: 3 stars at index 0,
		// index 1 unlocked, index 2 still locked.
		Do(Start(prefs), "run 0.1");
		Assert.True(rates.ratesList[1].activation);
		Assert.Equal(3, rates.ratesList[0].rate);
		Assert.False(rates.ratesList[2].activation);
	}

	[Fact]
	public void Stage1_retry_reloads_it_and_the_end_button_goes_back_to_the_menu()
	{
		Host host = Stage(1);
		Do(host, "send Stage OnClickTryAgain", "run 0.1");
		Assert.Equal("Etape_1", Application.loadedLevelName);
		Assert.True(Active("UI/StartScreen"));
		Do(host, "send Stage OnClickEndScreen", "run 0.1");
		Assert.Equal("Menus_Principaux", Application.loadedLevelName);
	}

	[Fact]
	public void Stage1_options_pause_the_chrono_toggle_the_sound_and_continue()
	{
		Host host = Stage(1);
		Do(host, "run 10", "send Stage OnClickOptions", "send Stage OnClickSound");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Active("UI/InGameUI"));
		Assert.False(Sound.isON);
		Assert.True(Active("UI/OptionsScreen/Sound/BackgroundOff"));
		Assert.False(Active("UI/OptionsScreen/Sound/Background"));
		// Time.timeScale is 0 after 10 s of play, so the 20 s run while paused must not reach the
		// chrono checked at the end.
		Do(host, "run 20", "send Stage OnClickContinue");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Active("UI/InGameUI"));
		Assert.False(Active("UI/OptionsScreen"));
		// All four checks are done with no run in between, so the stage ends at once and the
		// result shows only the 10 s before the pause.
		Do(host, "send Stage OnClickDeflecteur", "send Stage OnClickExplanation", "send Stage OnClickPression", "send Stage OnClickExplanation",
			"send Stage OnClickSangles", "send Stage OnClickExplanation", "send Stage OnClickLubri", "send Stage OnClickExplanation");
		Assert.StartsWith("0'10\"", Text("UI/ResultsScreen/Results/Time/Text"));
	}

	[Fact]
	public void Driving_stage_shows_the_gauges_then_rates_saves_and_unlocks_at_the_end()
	{
		string prefs = Path.GetTempFileName();
		Host host = Start(prefs);
		Do(host, "run 4.1", "send Lang OnClickEN", "run 0.1", "stage 2");
		Assert.True(Active("UI/TutoScreen"));
		Do(host, "send Stage OnClickTutoScreen");
		Assert.True(Active("UI/StartScreen"));
		Do(host, "send Stage OnClickStartScreen");
		Assert.True(Active("UI/InGameUI/Velocity"));
		// Full slider for 3 s must give exactly the strings 63 and 0.974, so any change in
		// rounding or number format breaks this check.
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 3");
		Assert.Equal("63", Text("UI/InGameUI/Velocity"));
		Assert.Equal("0.974", Text("UI/InGameUI/RemainingKm"));
		// The runs add up to 3 + 2 + 40 = 45 s, yet the time result starts with 0'3, so the stage
		// ends within them and under the 0'40"0 goal.
		Do(host, "run 2", "set UI/InGameUI/Slider UISlider sliderValue 0.5", "run 40");

		Assert.True(Active("UI/ResultsScreen/Background"));
		Assert.False(Active("Truck"));
		Assert.True(Sprite("UI/ResultsScreen/Stars/Star3"));
		Assert.Equal("0 L/100", Text("UI/ResultsScreen/Results/Consu/Text"));
		Assert.Equal("10 L/100", Text("UI/ResultsScreen/Results/Consu/Goal/Text"));
		Assert.Equal("90 km/h", Text("UI/ResultsScreen/Results/Speed/Goal/Text"));
		Assert.Equal("0'40\"0", Text("UI/ResultsScreen/Results/Time/Goal/Text"));
		Assert.EndsWith(" km/h", Text("UI/ResultsScreen/Results/Speed/Text"));
		Assert.StartsWith("0'3", Text("UI/ResultsScreen/Results/Time/Text"));
		// The saved stage line is compared verbatim, so a change to the save format of any stage's
		// entry breaks this check.
		Assert.Contains("Etapes\t0:1/3:0/0:1/0:0/", File.ReadAllText(prefs));

		Do(host, "send Stage OnClickTryAgain", "run 0.1");
		Assert.Equal("Etape_2", Application.loadedLevelName);
		Do(host, "send Stage OnClickEndScreen", "run 0.1");
		Assert.Equal("Menus_Principaux", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("feu", "UI/ResultsScreen/FailureFeu")]
	[InlineData("stop", "UI/ResultsScreen/FailureStop")]
	[InlineData("speed", "UI/ResultsScreen/FailureSpeed")]
	[InlineData("crash", "UI/ResultsScreen/FailureCrash")]
	public void A_failure_lasting_two_seconds_ends_the_stage_with_its_icon(string issue, string icon)
	{
		Host host = Stage(2);
		// One failure is set directly, without driving, to show that it must last 2 s: nothing at
		// 1.9 s, the failure results at 2.1 s.
		Do(host, "set Stage Computations sFailedIssue " + issue, "set Stage Computations nbFailure 1", "run 1.9");
		Assert.False(Active("UI/ResultsScreen"));
		Do(host, "run 0.2");
		Assert.True(Active("UI/ResultsScreen/BackgroundFail"));
		Assert.True(Active("UI/ResultsScreen/LabelFailed"));
		Assert.False(Active("UI/ResultsScreen/Stars"));
		Assert.True(Active(icon));
		// Exactly one of the four failure icons may show, and the failed stage gets a rate of 0 at
		// index 1.
		Assert.Equal(1, new[] { "FailureFeu", "FailureStop", "FailureSpeed", "FailureCrash" }.Count(i => Active("UI/ResultsScreen/" + i)));
		Assert.Equal(0, rates.ratesList[1].rate);
	}

	[Fact]
	public void Options_pause_the_drive_mute_the_truck_and_the_music_and_continue_resumes()
	{
		Host host = Stage(2);
		AudioSource music = O("Sound").GetComponent<AudioSource>();
		AudioSource engine = O("Truck").GetComponent<AudioSource>();
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 2");
		Assert.True(music.isPlaying);
		Do(host, "send Stage OnClickOptions");
		// Position and remaining distance are taken right after pausing; 3 s later both must be
		// unchanged.
		float z = O("Truck").transform.position.z;
		string km = Text("UI/InGameUI/RemainingKm");
		Do(host, "run 3");
		Assert.Equal(z, O("Truck").transform.position.z);
		Assert.Equal(km, Text("UI/InGameUI/RemainingKm"));
		Assert.True(engine.mute);
		Assert.False(music.isPlaying);
		Assert.True(Active("UI/OptionsScreen/Sound/Background"));
		Do(host, "send Stage OnClickSound");
		Assert.True(Active("UI/OptionsScreen/Sound/BackgroundOff"));
		// Sound was turned off in options, so after continue the engine is unmuted but the music
		// stays stopped; turning sound on again in a second visit starts it.
		Do(host, "send Stage OnClickContinue", "run 1");
		Assert.False(engine.mute);
		Assert.False(music.isPlaying);
		Assert.True(O("Truck").transform.position.z > z);
		Do(host, "send Stage OnClickOptions", "send Stage OnClickSound", "send Stage OnClickContinue");
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void Truck_follows_the_slider_and_the_cruise_control_holds_the_captured_speed()
	{
		Host host = Stage(5);
		UIBoutonClignote blink = O("UI/InGameUI/OptiRoll").GetComponent<UIBoutonClignote>();
		Transform tire = O("Truck/Wheels/FL/Tire").transform;
		// With the slider full, the cruise button does not blink yet at 3.5 s but does by 4 s, and
		// its background sprite flips within the next 0.5 s.
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 3.5");
		Assert.False(blink.enabled);
		Assert.NotEqual(Quaternion.identity.w, tire.localRotation.w);
		Do(host, "run 0.5");
		Assert.True(blink.enabled);
		bool shown = Sprite("UI/InGameUI/OptiRoll/Background");
		Do(host, "run 0.5");
		Assert.NotEqual(shown, Sprite("UI/InGameUI/OptiRoll/Background"));

		// The speed is taken after one 0.02 s step following the press; over 3 s the truck must
		// hold it within -0.01 to +0.2, with the button lit and not blinking.
		Do(host, "send UI/InGameUI/OptiRoll OnPress true", "run 0.02");
		float captured = Body("Truck").velocity.z;
		Do(host, "run 3");
		Assert.False(blink.enabled);
		Assert.True(Sprite("UI/InGameUI/OptiRoll/Background"));
		Assert.InRange(Body("Truck").velocity.z, captured - 0.01f, captured + 0.2f);

		// Dropping the slider to 0 must untoggle the cruise button and let the speed fall more
		// than 5 below the captured value within 1 s.
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 0", "run 1");
		Assert.False(O("UI/InGameUI/OptiRoll").GetComponent<UIButtonColor>().isToggled);
		Assert.True(Body("Truck").velocity.z < captured - 5);
	}

	[Fact]
	public void Sensor_raises_the_traffic_alert_for_a_car_within_75_metres()
	{
		Host host = Stage(2);
		// Moving the truck from z 30 to z 40 crosses the alert distance: no danger at 30, then
		// danger and a traffic alert with its bar between 0.9 and 1 at 40.
		O("Truck").transform.position = new Vector3(0, 0, 30);
		Do(host, "run 0.1");
		Assert.False(Car("Truck").isInDanger);
		Assert.False(Active("UI/InGameUI/MessageEvent/AlertesBig"));
		O("Truck").transform.position = new Vector3(0, 0, 40);
		Do(host, "run 0.1");
		Assert.True(Car("Truck").isInDanger);
		Assert.True(Active("UI/InGameUI/MessageEvent/AlertesBig/AlerteTraffic"));
		Assert.InRange(Slider("UI/InGameUI/MessageEvent/AlertesBig/AlerteProgressBar"), 0.9f, 1f);
	}

	[Fact]
	public void AI_cars_stop_and_go_respawn_on_the_opposite_way_and_leave_past_the_end()
	{
		Host host = Stage(2);
		bool stopped = false, movedAgain = false;
		// 150 steps of 0.1 s make 15 s; a zero speed counts as a stop only after step 20, and
		// movedAgain needs a speed over 0.5 after that stop.
		for (int i = 0; i < 150; i++)
		{
			Do(host, "run 0.1");
			float v = Body("CarStopAndGo").velocity.z;
			movedAgain |= stopped && v > 0.5f;
			stopped |= v == 0 && i > 20;
		}
		Assert.True(stopped && movedAgain);
		Assert.Throws<System.ArgumentException>(() => O("CarLast"));
		Assert.True(O("CarOpposite").transform.position.z > 150);
		Assert.True(O("CarOpposite").transform.position.z < 300);
	}

	[Fact]
	public void A_following_car_keeps_behind_cars_and_stops_for_a_red_light_and_a_stop_sign()
	{
		Host host = Stage(2);
		// Closing on a car that stops, it slows to the gap in km/h and creeps up, well behind.
		Do(host, "run 7");
		Assert.Equal(0, Body("CarStopAndGo").velocity.z);
		Assert.InRange(Body("CarFollow").velocity.z, 0.1f, 1f);
		Assert.InRange(O("CarStopAndGo").transform.position.z - O("CarFollow").transform.position.z, 10f, 15f);

		// The light turns red again at 22 s, until 32 s; without stopping a car would pass in 4.5 s.
		O("CarStopAndGo").transform.position = new Vector3(4, 0, 900);
		Do(host, "run 15");
		// Trace: 7 + 15 = 22 s when ZAfter starts, its 9 s end at 31 s while the light is red, so
		// the car must stop short of 397; 5 s later, at 36 s, it has passed 400.
		Assert.True(ZAfter(host, 380, 9) < 397);
		Do(host, "run 5");
		Assert.True(O("CarFollow").transform.position.z > 400);

		// From z 585 for 4.5 s the car must stop before 597, then within 4 s more it moves past
		// 600.
		Assert.True(ZAfter(host, 585, 4.5f) < 597);
		Do(host, "run 4");
		Assert.True(O("CarFollow").transform.position.z > 600);
	}

	static float ZAfter(Host host, float from, float seconds)
	{
		// Restarts CarFollow from rest at the given z, so each check begins at a known place and
		// speed, and returns its z after the given seconds.
		O("CarFollow").transform.position = new Vector3(4, 0, from);
		Body("CarFollow").velocity = Vector3.zero;
		Do(host, "run " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return O("CarFollow").transform.position.z;
	}

	[Fact]
	public void Traffic_jam_releases_its_leader_after_20_seconds_of_danger()
	{
		Host host = Stage(2);
		O("Truck").transform.position = new Vector3(0, 0, 60);
		// With the truck at z 60 the jam stays in danger; the leader is still stop-and-go at 19.5
		// s and turned to following by 20.5 s.
		Do(host, "run 19.5");
		Assert.True(Car("Truck").isInDanger);
		Assert.True(Car("TrafficJam/JamLeader").isStopAndGoIA);
		Do(host, "run 1");
		Assert.False(Car("TrafficJam/JamLeader").isStopAndGoIA);
		Assert.True(Car("TrafficJam/JamLeader").isFollowing);
	}

	[Fact]
	public void Big_alerts_follow_the_light_and_fill_a_bar_toward_the_target()
	{
		Host host = Stage(2);
		// The alert command with a target shows the red light alert with a full bar; 10 s later it
		// has become the green one.
		Do(host, "alert AlerteFeuRouge TrafficLight/Target", "run 0.1");
		Assert.True(Active("UI/InGameUI/MessageEvent/AlertesBig/AlerteFeuRouge"));
		Assert.Equal(1f, Slider("UI/InGameUI/MessageEvent/AlertesBig/AlerteProgressBar"));
		Do(host, "run 10");
		Assert.True(Active("UI/InGameUI/MessageEvent/AlertesBig/AlerteFeuVert"));
		Assert.False(Active("UI/InGameUI/MessageEvent/AlertesBig/AlerteFeuRouge"));

		O("Truck").transform.position = new Vector3(0, 0, 300);
		Do(host, "run 0.1");
		// With the truck at z 300 the bar is 0.25 to 3 decimals, and at z 401 the big alerts group
		// is hidden.
		Assert.Equal(0.25f, Slider("UI/InGameUI/MessageEvent/AlertesBig/AlerteProgressBar"), 3);
		O("Truck").transform.position = new Vector3(0, 0, 401);
		Do(host, "run 0.1");
		Assert.False(Active("UI/InGameUI/MessageEvent/AlertesBig"));
	}

	[Fact]
	public void Small_alerts_and_signs_are_placed_by_the_groups_shown_and_feedback_hides_after_2_seconds()
	{
		Host host = Stage(2);
		// Speed and danger alerts alone put the danger anchor at (-0.16, 0.31); adding a stop sign
		// lowers both it and the speed sign to y 0.18.
		Do(host, "alert AlerteVitesse50", "alert AlerteDanger", "run 0.1");
		Assert.Equal("50", Text("UI/InGameUI/MessageEvent/AlertesVit/AlerteVitesseLabel"));
		UIAnchor danger = O("UI/InGameUI/MessageEvent/AlertesLittle/AlerteDanger").GetComponent<UIAnchor>();
		Assert.Equal(new Vector2(-0.16f, 0.31f), danger.relativeOffset);
		Do(host, "alert AlerteStop StopSign", "run 0.1");
		Assert.Equal(0.18f, danger.relativeOffset.y);
		Assert.Equal(0.18f, O("UI/InGameUI/MessageEvent/AlertesVit/AlerteVitesse").GetComponent<UIAnchor>().relativeOffset.y);

		// StopFailure replaces FeuSuccess; it is still shown 1.6 s after its alert and hidden by
		// 2.1 s, and the small alerts group hides too while the speed group stays.
		Do(host, "alert FeuSuccess", "run 1", "alert StopFailure", "run 0.5");
		Assert.True(Active("UI/InGameUI/MessageEvent/BadGoodPoints/StopFailure"));
		Assert.False(Active("UI/InGameUI/MessageEvent/BadGoodPoints/FeuSuccess"));
		Do(host, "run 1.1");
		Assert.True(Active("UI/InGameUI/MessageEvent/BadGoodPoints/StopFailure"));
		Do(host, "run 0.5");
		Assert.False(Active("UI/InGameUI/MessageEvent/BadGoodPoints"));
		Assert.False(Active("UI/InGameUI/MessageEvent/AlertesLittle"));
		Assert.True(Active("UI/InGameUI/MessageEvent/AlertesVit"));
	}

	[Fact]
	public void Traffic_light_cycles_red_green_orange()
	{
		Host host = Stage(2);
		string light = "TrafficLight/Target/feu-tricolore_";
		Do(host, "run 5");
		Assert.True(Active(light + "rouge_perspective"));
		Do(host, "run 10");
		Assert.True(Active(light + "vert_perspective"));
		Assert.False(Active(light + "rouge_perspective"));
		Do(host, "run 6");
		Assert.True(Active(light + "orange_perspective"));
		Assert.False(Active(light + "vert_perspective"));
		Do(host, "run 2");
		Assert.True(Active(light + "rouge_perspective"));
		Assert.False(Active(light + "orange_perspective"));
	}

	[Fact]
	public void Trees_are_hidden_while_the_truck_is_in_the_tunnel()
	{
		Host host = Stage(2);
		// z 495 lies in the tunnel and z 520 past it; each time every renderer under Tunnel/Trees
		// is checked.
		O("Truck").transform.position = new Vector3(0, 0, 495);
		Do(host, "run 0.1");
		Assert.All(O("Tunnel/Trees").GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		O("Truck").transform.position = new Vector3(0, 0, 520);
		Do(host, "run 0.1");
		Assert.All(O("Tunnel/Trees").GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
	}

	[Fact]
	public void Child_meshes_are_combined_into_one_at_start()
	{
		Stage(2);
		Mesh combined = O("Buildings").GetComponent<MeshFilter>().mesh;
		// 72 indices make 24 triangles over 16 vertices spanning z from -5 to 25; the parent's
		// renderer is enabled and the child's is disabled.
		Assert.Equal(16, combined.vertices.Length);
		Assert.Equal(72, combined.triangles.Length);
		Assert.Equal(25f, combined.vertices.Max(v => v.z), 3);
		Assert.Equal(-5f, combined.vertices.Min(v => v.z), 3);
		Assert.True(O("Buildings").renderer.enabled);
		Assert.False(O("Buildings/House0").renderer.enabled);
	}

	[Fact]
	public void Image_effects_follow_the_quality_level()
	{
		Host host = Stage(2);
		// Each quality level is checked after a 0.1 s step, on every camera script except
		// EffectController.
		Do(host, "quality Fast", "run 0.1");
		Assert.All(O("Camera").GetComponents(typeof(MonoBehaviour)).Where(c => !(c is EffectController)), c => Assert.False(((Behaviour)c).enabled));
		Do(host, "quality Good", "run 0.1");
		Assert.All(O("Camera").GetComponents(typeof(MonoBehaviour)).Where(c => !(c is EffectController)), c => Assert.True(((Behaviour)c).enabled));
	}
}
