/*
 * These tests drive the example host through Play's command strings, then read star sprites,
 * sliders, labels, the car's throttle and the static rates list to check how the game settles
 * ratings, fuel burn, cruise bands, alert priority, progress bars and texts. Every test builds its
 * own host through Start or Stage before issuing commands, and some tests move the truck or add
 * objects between steps.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Counts the enabled sprites among Star1 to Star3 under the given screen, so the result is 0
	/// to 3 whichever stars are lit.
	/// </summary>
	static int Stars(string screen)
	{
		int stars = 0;
		for (int i = 1; i <= 3; i++)
			if (Sprite(screen + "/Stars/Star" + i))
				stars++;
		return stars;
	}

	// After 5 s at full throttle: 0.75 burns 0.0065 a second (13 L/100 in 36 s), 1 burns 0.013 (27 L/100 in 26 s).
	[Theory]
	[InlineData("0.75", 2)]
	[InlineData("1", 1)]
	public void A_tier_needs_both_the_time_and_the_consumption(string slider, int stars)
	{
		Host host = Stage(2);
		// Both rows share the first 5 s at full throttle, so only the slider set afterwards
		// decides the consumption tier. Running 40 s lets either pace reach the results screen.
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 5", "set UI/InGameUI/Slider UISlider sliderValue " + slider, "run 40");
		Assert.Equal(stars, Stars("UI/ResultsScreen"));
		// Stage 2's rating sits at index 1 of ratesList, as Stage 1's sits at index 0, and it must
		// equal the stars shown.
		Assert.Equal(stars, rates.ratesList[1].rate);
	}

	[Fact]
	public void A_worse_replay_shows_its_own_stars_and_keeps_the_best_rating()
	{
		Host host = Stage(2);
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 5", "set UI/InGameUI/Slider UISlider sliderValue 0.5", "run 40");
		Assert.Equal(3, rates.ratesList[1].rate);
		// The retry passes through the tutorial and start screens again, as Stage does for stages
		// above 1, then runs the whole way at full throttle.
		Do(host, "send Stage OnClickTryAgain", "run 0.1", "send Stage OnClickTutoScreen", "send Stage OnClickStartScreen",
			"set UI/InGameUI/Slider UISlider sliderValue 1", "run 40");
		Assert.Equal(1, Stars("UI/ResultsScreen"));
		// The screen shows the replay's single star, while the stored rating keeps the earlier 3,
		// and the next stage stays activated.
		Assert.Equal(3, rates.ratesList[1].rate);
		Assert.True(rates.ratesList[2].activation);
	}

	[Theory]
	[InlineData("70", 2)]
	[InlineData("130", 1)]
	public void Stage1_stars_follow_the_time_tiers(string seconds, int stars)
	{
		Host host = Stage(1);
		// Each step's click is followed by OnClickExplanation. The wait comes before the last
		// step, so the row's seconds set the finishing time: 70 gives 2 stars and 130 gives 1.
		Do(host, "send Stage OnClickDeflecteur", "send Stage OnClickExplanation", "send Stage OnClickPression", "send Stage OnClickExplanation",
			"send Stage OnClickSangles", "send Stage OnClickExplanation", "run " + seconds, "send Stage OnClickLubri", "send Stage OnClickExplanation");
		Assert.Equal(stars, Stars("UI/ResultsScreen"));
		Assert.Equal(stars, rates.ratesList[0].rate);
	}

	// One fuel step has been drawn 5.5 s after the start: the gauge shows 1 - burn / 10.
	[Theory]
	[InlineData(false, 0f, "0.25", 0f, false)]
	[InlineData(false, 0f, "0.75", 0.0065f, false)]
	[InlineData(false, 0f, "1", 0.013f, true)]
	[InlineData(true, 0f, "0.5", 0.00325f, false)]
	[InlineData(true, -5f, "0.5", 0.0091f, true)]
	[InlineData(true, -0.5f, "0.5", 0.00325f, false)]
	[InlineData(true, 15f, "0.5", 0f, false)]
	public void Fuel_burn_follows_the_slider_or_under_cruise_the_slope(bool cruise, float pitch, string slider, float burn, bool redSmiley)
	{
		Host host = Stage(5);
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue " + slider);
		if (cruise)
			Do(host, "send UI/InGameUI/OptiRoll OnPress true");
		// The pitch is set before the run, since under cruise the slope sets the burn: at 0.5,
		// flat or -0.5 burns 0.00325, -5 burns 0.0091 and 15 burns nothing. Worked example: a burn
		// of 0.013 leaves the gauge at 0.9987.
		O("Truck").transform.rotation = Quaternion.Euler(pitch, 0, 0);
		Do(host, "run 5.5");
		Assert.Equal(1 - burn / 10, Slider("UI/InGameUI/Fuel"), 5);
		Assert.Equal(redSmiley, Sprite("UI/InGameUI/Smileys/SmileyRouge"));
	}

	// Cruise captured at 18 m/s: full throttle below, coasting up to 8 km/h over, braking beyond;
	// without cruise, braking above the top speed.
	[Theory]
	[InlineData(true, 17f, 1f)]
	[InlineData(true, 19f, 0f)]
	[InlineData(true, 21f, -1f)]
	[InlineData(false, 45f, -1f)]
	public void Cruise_control_bands_and_the_top_speed_set_the_throttle(bool cruise, float speed, float throttle)
	{
		Host host = Stage(5);
		Do(host, "set UI/InGameUI/Slider UISlider sliderValue 1", "run 3");
		if (cruise)
			Do(host, "send UI/InGameUI/OptiRoll OnPress true", "run 0.02");
		// The speed is forced after cruise has captured its speed, and one more 0.02 s step lets
		// the car recompute its throttle.
		Body("Truck").velocity = new Vector3(0, 0, speed);
		Do(host, "run 0.02");
		Assert.Equal(throttle, Car("Truck").throttle);
	}

	[Fact]
	public void Big_alerts_traffic_never_interrupts_stop_replaces_only_traffic_and_a_light_swaps_colour()
	{
		Host host = Stage(2);
		string big = "UI/InGameUI/MessageEvent/AlertesBig/";
		// The stop alert replaces the open traffic alert, and a traffic alert raised later does
		// not displace it.
		Do(host, "alert AlerteTraffic CarFollow", "alert AlerteStop StopSign");
		Assert.True(Active(big + "AlerteStop"));
		Assert.False(Active(big + "AlerteTraffic"));
		Do(host, "alert AlerteTraffic CarFollow");
		Assert.True(Active(big + "AlerteStop"));
		Assert.False(Active(big + "AlerteTraffic"));

		// A red light outranks the stop alert already shown.
		Do(host, "alert AlerteFeuRouge TrafficLight/Target", "alert AlerteStop StopSign");
		Assert.True(Active(big + "AlerteFeuRouge"));
		Assert.False(Active(big + "AlerteStop"));

		Do(host, "run 0.1");
		O("Truck").transform.position = new Vector3(0, 0, 200);
		Do(host, "run 0.1");
		float bar = Slider(big + "AlerteProgressBar");
		Assert.True(bar < 1);
		Do(host, "alert AlerteFeuVert TrafficLight/Target");
		Assert.True(Active(big + "AlerteFeuVert"));
		Assert.False(Active(big + "AlerteFeuRouge"));
		// Swapping to the green light keeps the bar where the truck's approach had brought it.
		Assert.Equal(bar, Slider(big + "AlerteProgressBar"));
	}

	[Fact]
	public void Each_progress_bar_measures_toward_its_own_target_from_when_its_alert_opens()
	{
		Host host = Stage(2);
		string big = "UI/InGameUI/MessageEvent/AlertesBig/";
		Do(host, "alert AlerteTraffic CarFollow", "run 0.1", "alert AlerteStop StopSign", "run 0.1");
		Assert.True(Active(big + "AlerteStop"));
		Assert.Equal(1f, Slider(big + "AlerteProgressBar"), 2);

		GameObject other = new GameObject("OtherAlert");
		GameObject otherBar = new GameObject("AlerteProgressBar");
		otherBar.transform.parent = other.transform;
		UISlider otherSlider = otherBar.AddComponent<UISlider>();
		otherSlider.sliderValue = 1;
		EventProgressBar bar = other.AddComponent<EventProgressBar>();
		// The component is disabled while Truck and Target are set, then enabled, so its enabling
		// happens with both already assigned.
		bar.enabled = false;
		bar.Truck = O("Truck").transform;
		bar.Target = O("End").transform;
		bar.enabled = true;
		O("Truck").transform.position = new Vector3(0, 0, 300);
		Do(host, "run 0.1");
		Assert.Equal(0.5f, Slider(big + "AlerteProgressBar"), 2);
		// At z = 300 the two bars differ (0.5 and 0.7), so each takes its ratio from its own
		// target and its own starting distance.
		Assert.Equal(0.7f, otherSlider.sliderValue, 2);
	}

	[Theory]
	[InlineData(null, "idSpeed")]
	[InlineData("OnClickEN", "SPEED")]
	[InlineData("OnClickFR", "VITESSE")]
	[InlineData("OnClickDE", "SCHNELLE")]
	[InlineData("OnClickIT", "VELOCITÀ")]
	[InlineData("OnClickES", "VELOCIDAD")]
	public void Texts_come_in_the_chosen_language_and_as_the_id_before_one_is_chosen(string button, string text)
	{
		Host host = Start();
		Do(host, "run 0.1");
		if (button != null)
			Do(host, "send Lang " + button);
		// Before any language button is clicked, the lookup returns the id's own name.
		Assert.Equal(text, Lang.GetTextById(TextId.idSpeed));
	}
}
