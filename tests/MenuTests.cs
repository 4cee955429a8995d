/*
 * Drives the menu flow with text commands (waits, fire, clicks, platform switches) and checks the
 * printed screen for splash fades, the skip on fire, the loading overlay, the phone load path and
 * the menu screens. Waits add up across successive Cmd calls within a test, so every timing in a
 * later assertion counts from the earlier ones.
 */
using Xunit;

public class MenuTests : Ajuda
{
	[Fact]
	public void Splash_fades_its_screens_in_turn_then_loads_the_menu()
	{
		// At 2 seconds the first splash is halfway through its fade and the second is still at
		// alpha 0; at 6 seconds (2 + 4) the two have swapped.
		string t = Cmd("wait 2", "show");
		Assert.EndsWith("alpha 0.5", Linha(t, "guitexture \"Estudio\""));
		Assert.EndsWith("alpha 0", Linha(t, "guitexture \"Parceiro\""));
		t = Cmd("wait 4", "show");
		Assert.EndsWith("alpha 0", Linha(t, "guitexture \"Estudio\""));
		Assert.EndsWith("alpha 0.5", Linha(t, "guitexture \"Parceiro\""));
		// A total of 8 seconds is not enough to reach the menu, but 9.2 seconds (8 + 1.2) is.
		Assert.DoesNotContain("scene Menu", Cmd("wait 2"));
		Assert.Contains("scene Menu", Cmd("wait 1.2"));
	}

	[Fact]
	public void Fire_during_the_splash_skips_to_the_menu_after_one_fade()
	{
		// Fire comes at 1 second; 0.3 seconds later the first screen's alpha is below 0.5 and the
		// menu is not loaded yet, so the skip still lets one fade run.
		string t = Cmd("wait 1", "fire", "wait 0.3", "show");
		Assert.DoesNotContain("scene Menu", t);
		Assert.Matches("alpha 0\\.[0-4]", Linha(t, "guitexture \"Estudio\""));
		Assert.Contains("scene Menu", Cmd("wait 1.2"));
	}

	[Fact]
	public void Loading_screen_fades_in_loads_and_fades_out_before_the_menu_answers()
	{
		// Fire at once; at 0.9 s the loading texture is partly visible (alpha 0.3 to 0.6), and at
		// 1.5 s the menu scene is loaded with the overlay at or near full.
		string t = Cmd("fire", "wait 0.9", "show");
		Assert.Matches("alpha 0\\.[3-6]", Linha(t, "texture \"Loading\""));
		t = Cmd("wait 0.6", "show");
		Assert.Contains("scene Menu", t);
		Assert.Matches("alpha (1|0\\.9)", Linha(t, "texture \"Loading\""));
		// While the overlay still covers the menu, a click on Start changes nothing; once Linha
		// finds no loading texture, the same click opens the mode screen.
		Assert.DoesNotContain("Singleplayer", Cmd("click Start", "wait 1", "show"));
		t = Cmd("wait 1", "show");
		Assert.Equal("", Linha(t, "texture \"Loading\""));
		Assert.Contains("Singleplayer", Cmd("click Start", "wait 1", "show"));
	}

	[Fact]
	public void On_a_phone_the_empty_scene_loads_first_then_the_target_with_the_progress_bar()
	{
		// On Android at 9.1 s the empty scene is loaded and the bar is drawn at (440, 640), 100 to
		// 399 pixels wide and 20 tall; the menu follows within one more second.
		string t = Cmd("platform Android", "wait 9.1", "show");
		Assert.Contains("scene Vazia", t);
		Assert.DoesNotContain("scene Menu", t);
		Assert.Matches("texture \"Barra\" \\(440, 640, [1-3][0-9]{2}x20\\)", t);
		Assert.Contains("scene Menu", Cmd("wait 1"));
	}

	[Fact]
	public void Menu_screens_fade_between_each_other_and_Back_returns()
	{
		NoMenu();
		// Right after the click, the Start button is mid-fade, with alpha from 0.1 up to 0.9.
		Assert.Matches("button \"Start\" .* alpha 0\\.[1-9]", Cmd("click Start", "show"));
		string t = Cmd("wait 1", "show");
		foreach (string b in new[] { "Singleplayer", "Multiplayer Online", "Multiplayer Local", "Splitscreen" })
			Assert.Contains("button \"" + b + "\"", t);
		Assert.Contains("button \"Start\"", Cmd("click Back", "wait 1", "show"));
		Assert.DoesNotContain("button \"Start\"", Cmd("click Extras", "wait 1", "show"));
		// Each screen change is followed by a one-second wait so that its fade ends before the
		// next click.
		Assert.Contains("button \"Load Credits Scene\"", Cmd("click Back", "wait 1", "click Credits", "wait 1", "show"));
		Assert.Contains("button \"Back\"", Cmd("click Back", "wait 1", "click Options", "wait 1", "show"));
	}

	[Fact]
	public void Singleplayer_screen_cycles_the_stadium_and_the_enemies()
	{
		NoMenu();
		string t = Cmd("click Start", "wait 1", "click Singleplayer", "wait 1", "show");
		Assert.Contains("texture \"Estadio0\"", t);
		// Clicking "Stadium: 0" shows stadium 1, and clicking again wraps back to 0, so two
		// stadiums cycle.
		t = Cmd("click Stadium: 0", "show");
		Assert.Contains("texture \"Estadio1\"", t);
		Assert.Contains("button \"Stadium: 0\"", Cmd("click Stadium: 1", "show"));
		// Enemies count up from 1 through 3, and the next click wraps back to 1.
		Assert.Contains("button \"Enemies: 1\"", Cmd("click Enemies: 1", "click Enemies: 2", "click Enemies: 3", "show"));
	}

	[Fact]
	public void Credits_scene_opens_with_its_title_and_background_and_Back_returns()
	{
		NoMenu();
		// Three seconds are enough for the credits scene to load, and its background covers the
		// whole 1280x720 screen from the origin.
		string t = Cmd("click Credits", "wait 1", "click Load Credits Scene", "wait 3", "show");
		Assert.Contains("scene Creditos", t);
		Assert.Contains("label \"Credits\"", t);
		Assert.Contains("guitexture \"FundoCreditos\" (0, 0, 1280x720)", t);
		Assert.Contains("button \"Start\"", Cmd("click Back", "wait 3", "show"));
	}
}
