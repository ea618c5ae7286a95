/*
 * Tests the survival scene's GameDialogs: mouse clicks on a row of button slots, the intro panels,
 * starting play, the end dialogs, pause and scene buttons, and switching between the boy, wolf and
 * wolf-boy forms. Each test starts from Play.Survival, which loads build index 2 with cash and
 * unlock reset to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests
{
	/// <summary>
	/// A button's index in this array is its slot in the click row.
	/// </summary>
	static readonly string[] Buttons = { "Button_refill", "Button_resume", "Button_restart", "Button_main", "Button_next", "Button_Exit", "play", "home" };

	static void Click(string button)
	{
		// Slot x is 109 + 83.14 × index at y 240, so "play" (6) is clicked at 607.84 and an
		// unknown name (-1) at 25.86. Two frames then pass before the caller checks.
		Input.Click(109 + 83.14f * System.Array.IndexOf(Buttons, button), 240);
		Play.Wait(2 / 30f);
	}

	[Fact]
	public void Menu_buttons_answer_the_mouse()
	{
		var gd = Play.Survival();
		Click("play");
		Assert.True(gd.fighter.activeSelf && gd.btn_Shoot.activeSelf && gd.fighter.GetComponent<RadarSystem>().enabled);
		Assert.True(gd.GetComponent<TimeController>().enabled);
		Assert.False(gd.MD.activeSelf);
		// Refill from the pause dialog sets refillChecker and leaves time at 1; Resume closes the
		// dialog; Exit brings time from 0 back to 1.
		gd.Dia_Paused(true);
		Click("Button_refill");
		Assert.True(GameDialogs.refillChecker);
		Assert.Equal(1, Time.timeScale);
		gd.Dia_Paused(true);
		Click("Button_resume");
		Assert.False(gd.paused.activeSelf || TimeController.isGamePaused);
		Assert.Equal(1, Time.timeScale);
		Time.timeScale = 0;
		Click("Button_Exit");
		Assert.Equal(1, Time.timeScale);
		// Next from index 2 loads 3. Next there finds no scene at 4, logs the error and leaves
		// loading on. Restart reloads 3, and Main and home load 0.
		Click("Button_next");
		Assert.True(gd == null);
		Assert.Equal(3, Application.loadedLevel);
		gd = Play.Component<GameDialogs>();
		Click("Button_next");
		Assert.True(gd.loading.activeSelf);
		Assert.Contains("Error: build index 4 holds no scene", Play.Log);
		Click("Button_restart");
		Assert.True(gd == null);
		Assert.Equal(3, Application.loadedLevel);
		Click("Button_main");
		Assert.Equal(0, Application.loadedLevel);
		Play.Survival();
		Click("home");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Intro_panels_slide_and_then_enable_missions()
	{
		var gd = Play.Survival();
		// Within 2.5 s skip1 moves panel 1 out to -810 and panel 2 in to 0. After skip2 the
		// missions are still off at 2.2 s and on by 2.5 s, with panel 2 out and the mission dialog
		// at scale 1.
		gd.skip1();
		Play.Wait(2.5f);
		Assert.Equal(-810, gd.dailauge1.transform.localPosition.x, 1);
		Assert.Equal(0, gd.dialauge2.transform.localPosition.x, 1);
		gd.skip2();
		Play.Wait(2.2f);
		Assert.False(gd.MD.GetComponentInChildren<Missions>().enabled);
		Play.Wait(0.3f);
		Assert.Equal(-810, gd.dialauge2.transform.localPosition.x, 1);
		Assert.Equal(1, gd.MD.transform.localScale.x, 2);
		Assert.True(gd.MD.GetComponentInChildren<Missions>().enabled);
	}

	[Fact]
	public void Play_starts_the_fighter_spawners_hud_camera_radar_and_controls()
	{
		var gd = Play.Survival();
		gd.Play();
		Play.Wait(0.1f);
		Assert.True(gd.video == null);
		Assert.True(gd.fighter.activeSelf && gd.heathBar.activeSelf && gd.joyStick.activeSelf && gd.btn_Shoot.activeSelf);
		Assert.True(gd.fighter.GetComponent<RadarSystem>().enabled && gd.gameManager.GetComponent<PlayerSpawner>().enabled);
		Assert.NotNull(GameObject.Find("Helper(Clone)"));
		// Four Enemy-tagged objects come besides the level's NumOfEnemies, and the camera sits at
		// the z of the fighter's third child.
		Assert.Equal(LevelManager.Instance.currentLevel.NumOfEnemies, GameObject.FindGameObjectsWithTag("Enemy").Length - 4);
		Assert.Equal(gd.fighter.transform.GetChild(2).position.z, gd.Cam.transform.position.z, 3);
	}

	[Fact]
	public void End_dialogs_show_over_the_background_and_success_pays_and_unlocks()
	{
		var gd = Play.Survival();
		gd.Play();
		gd.Dia_Success();
		Assert.True(gd.success.activeSelf && gd.allBG.activeSelf);
		Assert.False(gd.fighter.activeSelf || gd.btn_Paused.activeSelf);
		// Success pays 100 from the reset 0 and unlocks 1, and a higher LevelOpen of 5 is kept.
		// The failed, game-over and time-up dialogs can all be up at once.
		Assert.Equal(100, PlayerPrefs.GetInt("myCash"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen"));
		PlayerPrefs.SetInt("LevelOpen", 5);
		gd.Dia_Success();
		Assert.Equal(5, PlayerPrefs.GetInt("LevelOpen"));
		gd.Dia_Failed("Caught!");
		Assert.Equal("Caught!", gd.failed.transform.GetChild(0).GetComponent<Text>().text);
		gd.Dia_GameOver();
		gd.Dia_TimesUp();
		Assert.True(gd.failed.activeSelf && gd.gameover.activeSelf && gd.timesup.activeSelf && TimeController.isGamePaused);
	}

	[Fact]
	public void Buttons_pause_resume_restart_and_leave()
	{
		var gd = Play.Survival();
		gd.Play();
		gd.Pause();
		Assert.True(gd.paused.activeSelf && !gd.fighter.activeSelf);
		Assert.Equal(0, Time.timeScale);
		gd.Btn_Resume();
		Assert.True(!gd.paused.activeSelf && gd.fighter.activeSelf && !TimeController.isGamePaused);
		Assert.Equal(1, Time.timeScale);
		gd.Dia_Success();
		// Restart, Next and Main each set the listener volume back to 1 and destroy this dialog
		// within 3 frames. Next reloads index 2 and Main loads 0.
		gd.Btn_Restart();
		Assert.Equal(1, AudioListener.volume);
		Assert.True(GameDialogs.restartcar && gd.loading.activeSelf);
		Play.Wait(0.1f);
		Assert.True(gd == null);
		gd = Play.Component<GameDialogs>();
		gd.Dia_Success();
		gd.Btn_Next();
		Assert.Equal(1, AudioListener.volume);
		Play.Wait(0.1f);
		Assert.True(gd == null);
		Assert.Equal(2, Application.loadedLevel);
		Play.Component<GameDialogs>().Dia_Success();
		Play.Component<GameDialogs>().Btn_Main();
		Assert.Equal(1, AudioListener.volume);
		Play.Wait(0.1f);
		Assert.Equal(0, Application.loadedLevel);
		Play.Survival().Home();
		Play.Wait(0.1f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Forms_change_with_their_spawners_joystick_camera_controls_and_face()
	{
		var gd = Play.Survival();
		gd.Play();
		// Placed at (5, 0, 5). TransfarmWolf makes the wolf the fighter and hands it to the
		// spawners, the joystick, the face, the camera and the police target.
		gd.simpleBoy.transform.position = new Vector3(5, 0, 5);
		gd.TransfarmWolf();
		Play.Wait(0.1f);
		Assert.Same(gd.wolf, gd.fighter);
		Assert.True(gd.wolf.activeSelf && !gd.simpleBoy.activeSelf && gd.wolfControlls.activeSelf);
		Assert.Same(gd.wolf, gd.gameManager.GetComponent<AnimalSpawner>().Player);
		Assert.Same(gd.wolf, gd.GetComponent<JoystickEvent>().person);
		Assert.Same(gd.wolfImage, gd.face.GetComponent<Image>().sprite);
		Assert.Equal(gd.wolf.transform.GetChild(2).position.z, gd.Cam.transform.position.z, 3);
		Assert.Same(gd.wolf, GameObject.Find("Police(Clone)").GetComponent<Shooter>().currentTarget);
		gd.TransfarmWBoy();
		Assert.Same(gd.wolfBoy, gd.gameManager.GetComponent<EnemySpawner>().Player);
		gd.TransfarmSimple();
		// Compared as strings: turning back leaves the boy 5 lower, at (5, -5, 5).
		Assert.Equal(new Vector3(5, -5, 5).ToString(), gd.simpleBoy.transform.position.ToString());

		gd = Play.Survival();
		// Without Play, two Transfarm(true) calls reach the wolf and a third returns to the boy.
		// Transfarm(false) goes from the boy to the wolf boy and back, leaving the wolf off.
		gd.Transfarm(true);
		gd.Transfarm(true);
		Assert.Same(gd.wolf, gd.fighter);
		Assert.Same(gd.wolf, gd.gameManager.GetComponent<EnemySpawner>().Player);
		gd.Transfarm(true);
		Assert.Same(gd.simpleBoy, gd.fighter);
		gd.Transfarm(false);
		Assert.Same(gd.wolfBoy, gd.fighter);
		gd.Transfarm(false);
		Assert.Same(gd.simpleBoy, gd.fighter);
		Assert.False(gd.wolf.activeSelf);
	}
}
