/*
 * Plays matches, previews and menu scenes through text commands, then reads object positions,
 * rotations, active flags and printed labels to check driving, enemy movement, scoring, cameras,
 * platform-only input and objects that outlive scene loads. Partida(stadium, enemies) starts a
 * single-player match, as its first test shows, and NoMenu starts from the menu scene. Objects are
 * looked up by name or by a slash path under a parent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartidaTests : Ajuda
{
	/// <summary>
	/// Straight-line distance between the positions of two objects found by name or path.
	/// </summary>
	static float Dist(string a, string b) { return (Pos(a) - Pos(b)).magnitude; }

	[Fact]
	public void Single_player_match_shows_the_chosen_arena_riders_camera_and_score()
	{
		// With 1 and 2, Estadio1 is active and exactly two enemies stand at its first two enemy
		// spawns; the player is on the arena's player spawn and the camera is on the player's
		// camera anchor.
		string t = Partida(1, 2) + Tela();
		Assert.Contains("scene SinglePlayer", t);
		Assert.True(Engine.Achar("Estadio1").activeInHierarchy);
		Assert.False(Engine.Achar("Estadio0").activeInHierarchy);
		Assert.True(Dist("Enemy(Clone)", "Estadio1/PosInimigo0") < 1.5f);
		Assert.True(Dist("Enemy(Clone):2", "Estadio1/PosInimigo1") < 1.5f);
		Assert.Null(Engine.Achar("Enemy(Clone):3"));
		Assert.Equal(Pos("Estadio1/PosJogador"), Pos("Player"));
		Assert.True(Dist("Main Camera", "Player/Camera Pos") < 0.1f);
		Assert.Contains("label \"Kills: 0 Deaths: 0\"", t);
		Cmd("axis Vertical 1", "wait 1");
		// After one second of forward drive the camera lags: it is at least 1 unit behind the
		// anchor and no more than 5 behind the spawn.
		Assert.InRange(Pos("Main Camera").z, Pos("Estadio1/PosJogador").z - 5, Pos("Player/Camera Pos").z - 1);
		// Restart reloads the same arena with the same two enemies after 1.1 s, and Menu returns
		// to the menu scene.
		t = Cmd("axis Vertical 0", "click Restart", "wait 1.1");
		Assert.Contains("scene SinglePlayer", t);
		Assert.True(Engine.Achar("Estadio1").activeInHierarchy);
		Assert.NotNull(Engine.Achar("Enemy(Clone):2"));
		Assert.Contains("scene Menu", Cmd("click Menu", "wait 1.1"));
	}

	[Fact]
	public void Player_drives_forward_and_turns_leaning_upright_on_the_ground()
	{
		Partida(0, 1);
		Vector3 a = Pos("Player");
		Cmd("axis Vertical 1", "wait 1");
		Vector3 b = Pos("Player");
		// One second at full throttle moves the player 9 to 10.5 units along z with x unchanged,
		// which is about 10 units a second.
		Assert.InRange(b.z - a.z, 9, 10.5f);
		Assert.Equal(a.x, b.x, 2);
		Cmd("axis Horizontal 1", "wait 0.5");
		Transform p = Engine.Achar("Player").transform;
		// Half a second of full steering turns the yaw to about 50 degrees, which is about 100
		// degrees a second. The bike model leans to 340 (−20) degrees on its local z, while the
		// body stays level at pitch 0 and on y 0.
		Assert.InRange(p.rotation.eulerAngles.y, 48, 52);
		Assert.Equal(340, Engine.Achar("Player/Moto").transform.localEulerAngles.z, 1);
		Assert.Equal(0, p.rotation.eulerAngles.x, 2);
		Assert.Equal(0, p.position.y, 3);
	}

	[Fact]
	public void Enemy_drives_toward_a_side_of_the_standing_player()
	{
		Partida(0, 1);
		// After one second the enemy is more than 5 units closer to both side markers of the
		// player.
		float esquerdo = Dist("Enemy(Clone)", "Player/Esquerdo"), direito = Dist("Enemy(Clone)", "Player/Direito");
		Cmd("wait 1");
		Assert.True(Dist("Enemy(Clone)", "Player/Esquerdo") < esquerdo - 5);
		Assert.True(Dist("Enemy(Clone)", "Player/Direito") < direito - 5);
	}

	[Fact]
	public void Trail_hits_count_kills_and_deaths_and_send_riders_back()
	{
		Partida(0, 1);
		Cmd("axis Vertical 1", "wait 1", "axis Vertical 0");
		// The player's trail hitting the enemy plays the explosion sound, spawns the explosion,
		// puts the enemy back within 0.5 of its spawn and scores a kill; the reverse hit scores a
		// death and puts the player back on its spawn.
		string t = Cmd("hit Player/Rastro Enemy(Clone)", "show");
		Assert.Contains("sound Explosao", t);
		Assert.NotNull(Engine.Achar("Explosao(Clone)"));
		Assert.True(Dist("Enemy(Clone)", "Estadio0/PosInimigo0") < 0.5f);
		Assert.Contains("label \"Kills: 1 Deaths: 0\"", t);
		t = Cmd("hit Enemy(Clone)/Rastro Player", "show");
		Assert.Contains("label \"Kills: 1 Deaths: 1\"", t);
		Assert.True(Dist("Player", "Estadio0/PosJogador") < 0.01f);
	}

	[Fact]
	public void Space_toggles_the_Oculus_view_on_Windows_only()
	{
		Partida(0, 1);
		// On the default platform Space leaves the Oculus object inactive; after switching to
		// Windows each Space flips it.
		Cmd("key Space");
		Assert.False(Engine.Achar("OculusRift").activeInHierarchy);
		Cmd("platform WindowsPlayer", "key Space");
		Assert.True(Engine.Achar("OculusRift").activeInHierarchy);
		Cmd("key Space");
		Assert.False(Engine.Achar("OculusRift").activeInHierarchy);
	}

	[Fact]
	public void Cursor_hides_after_a_still_second_in_each_match_and_shows_on_movement()
	{
		Partida(0, 1);
		foreach (string volta in new[] { "", "Splitscreen" })
		{
			// The second pass goes back to the menu and starts a splitscreen match, so the cursor
			// rule is checked again in a fresh match.
			if (volta != "") Cmd("click Menu", "wait 3", "click Start", "wait 1", "click Splitscreen", "wait 1", "click START", "wait 1.1");
			Assert.Contains("cursor shown", Cmd("mouse 5 5", "show"));
			// Left still for 1.1 s the cursor hides, and the next mouse move shows it again.
			Assert.Contains("cursor hidden", Cmd("wait 1.1", "show"));
			Assert.Contains("cursor shown", Cmd("mouse 6 6", "show"));
		}
	}

	[Fact]
	public void HUD_colour_does_not_stay_in_the_shared_skin_after_a_match()
	{
		// The kills label is green in the match; after returning to the menu, a label on the
		// client screen is white, so the colour was not left in the skin.
		Assert.Contains("color (0, 1, 0, 1)", Linha(Partida(0, 1) + Tela(), "label \"Kills"));
		string t = Cmd("click Menu", "wait 3", "click Start", "wait 1", "click Multiplayer Local", "wait 1", "click Client", "show");
		Assert.Contains("color (1, 1, 1, 1)", Linha(t, "label \"Enter the Server IP:\""));
	}

	[Fact]
	public void Splitscreen_bikes_drive_on_their_axes_and_score_each_others_trails()
	{
		NoMenu();
		Cmd("click Start", "wait 1", "click Splitscreen", "wait 1", "click START", "wait 1.1");
		Vector3 um = Pos("Player1"), dois = Pos("Player2");
		// Vertical drives only Player1, more than 3 units in 0.5 s, while Player2 stays put.
		// Horizontal2 and Vertical2 then drive and turn only Player2, to 40 to 60 degrees, and
		// Player1's yaw stays at 0.
		Cmd("axis Vertical 1", "wait 0.5", "axis Vertical 0");
		Assert.True(Pos("Player1").z > um.z + 3);
		Assert.Equal(dois, Pos("Player2"));
		Cmd("axis Horizontal2 1", "axis Vertical2 1", "wait 0.5", "axis Horizontal2 0", "axis Vertical2 0");
		Assert.True(Dist("Player2", "Estadio0/PosMultiplayer1") > 3);
		Assert.InRange(Engine.Achar("Player2").transform.rotation.eulerAngles.y, 40, 60);
		Assert.Equal(0, Engine.Achar("Player1").transform.rotation.eulerAngles.y, 2);
		string t = Cmd("hit Player1/Rastro Player2", "show");
		Assert.Contains("\"Player 1 - Kills: 1 Deaths: 0\"", t);
		Assert.Contains("\"Player 2 - Kills: 0 Deaths: 1\"", t);
		Assert.True(Dist("Player2", "Estadio0/PosMultiplayer1") < 0.01f);
		// A bike hitting its own trail changes no score.
		t = Cmd("hit Player2/Rastro Player2", "show");
		Assert.Contains("\"Player 2 - Kills: 0 Deaths: 1\"", t);
	}

	[Fact]
	public void Stadium_preview_shows_one_arena_wrapping_both_ways_and_resets_the_player()
	{
		NoMenu();
		// In the preview the player can drive. Next switches to the other arena and puts the
		// player at the origin, a second Next wraps back to Estadio0, and Previous wraps the other
		// way to Estadio1.
		Cmd("load Estadios", "wait 1", "axis Vertical 1", "wait 0.5", "axis Vertical 0");
		Assert.True(Pos("Player").z > 3);
		Cmd("click Next");
		Assert.Equal(new[] { false, true }, new[] { "Estadio0", "Estadio1" }.Select(e => Engine.Achar(e).activeInHierarchy));
		Assert.Equal(Vector3.zero, Pos("Player"));
		Cmd("click Next");
		Assert.True(Engine.Achar("Estadio0").activeInHierarchy);
		Cmd("click Previous");
		Assert.Equal(new[] { false, true }, new[] { "Estadio0", "Estadio1" }.Select(e => Engine.Achar(e).activeInHierarchy));
	}

	[Fact]
	public void Menu_animation_cycles_its_frames_and_wraps()
	{
		NoMenu();
		// Reads the animation's texture name four times, 0.1 s apart. The digit at index 6 must go
		// up by one modulo 3 each time, so three frames cycle 0, 1, 2, 0.
		string[] quadros = Enumerable.Range(0, 4).Select(i => { Cmd("wait 0.1"); return Engine.Achar("Animacao").GetComponent<Renderer>().material.mainTexture.name; }).ToArray();
		for (int i = 1; i < 4; i++)
			Assert.Equal((quadros[i - 1][6] - '0' + 1) % 3, quadros[i][6] - '0');
	}

	[Fact]
	public void Billboards_take_the_camera_rotation_every_frame()
	{
		Partida(0, 1);
		Cmd("axis Horizontal 1", "axis Vertical 1", "wait 1");
		Transform cam = Engine.Achar("Main Camera").transform, placa = Engine.Achar("Estadio0/Placa").transform;
		// After the camera has turned, the billboard faces the camera's back direction and shares
		// its up vector, both within 0.01.
		Assert.True((placa.forward - cam.rotation * Vector3.back).magnitude < 0.01f);
		Assert.True((placa.up - cam.up).magnitude < 0.01f);
	}

	/// <summary>
	/// Test component that counts the OnMouseDown calls its object receives.
	/// </summary>
	class Sonda : MonoBehaviour
	{
		public int toques;
		void OnMouseDown() { toques++; }
	}

	[Fact]
	public void Touch_on_a_phone_sends_OnMouseDown_to_the_object_under_it()
	{
		NoMenu();
		GameObject alvo = new GameObject("Sonda");
		// A touch at 640, 360, the centre of the 1280x720 screen, reaches the object only on
		// Android, and the touch at 100, 100 does not; the object ends with one call.
		alvo.transform.position = new Vector3(0, 3, -25);
		Sonda sonda = alvo.AddComponent<Sonda>();
		Cmd("touch 640 360");
		Assert.Equal(0, sonda.toques);
		Cmd("platform Android", "touch 640 360", "touch 100 100");
		Assert.Equal(1, sonda.toques);
	}

	[Fact]
	public void Splash_screen_fills_the_screen_keeping_its_proportions()
	{
		// The 1280x720 screen is filled at full width: a 4:3 image becomes 1280x960, and an offset
		// of −120, (960 − 720) / 2, centres it vertically.
		Assert.Contains("guitexture \"Estudio\" (0, -120, 1280x960)", Tela());
	}

	[Fact]
	public void Loader_exists_once_and_the_music_survives_every_load()
	{
		NoMenu();
		// After two round trips to the credits scene and a stadium preview load, there is still
		// one Loader and no second one, and Musica still exists.
		for (int i = 0; i < 2; i++) Cmd("click Credits", "wait 1", "click Load Credits Scene", "wait 3", "click Back", "wait 3");
		Cmd("load Estadios", "wait 1");
		Assert.NotNull(Engine.Achar("Loader"));
		Assert.Null(Engine.Achar("Loader:2"));
		Assert.NotNull(Engine.Achar("Musica"));
	}
}
