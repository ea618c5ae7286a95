/*
 * Checks the mission flow of the level scene. Each test loads a level through Play.Level, which
 * resets cash and unlock to 0 and does not press Play. It then calls the controller's buttons
 * (Play, Pause, Resume, Skip, NextLevel, Replay, Home) and kills enemies with Play.Kill. Outcomes
 * are read from the HUD texts, the win, lose, time and pause dialogs, the stored myCash and
 * LevelOpen values and Time.timeScale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	[Fact]
	public void Every_level_picks_its_character_spawn_group_face_and_kill_goal()
	{
		foreach (var level in LevelManager.Instance.levels)
		{
			// The level's player index picks both the character and the health-bar face. The count
			// text adds enemies and tanks, so 8 and 2 would show "/ 10". Only levels 13 and 15
			// have no spn spawners.
			var cc = Play.Level(level.levelNumber);
			Assert.Same(cc.Players[level.player], cc.player);
			Assert.Same(cc.robotFaces[level.player], cc.healtbar.GetComponent<Image>().sprite);
			Assert.Equal("/ " + (level.NumOfEnemies + level.NumOfTanks), cc.totalEnemies.GetComponent<Text>().text);
			Assert.Equal(level.levelNumber != 13 && level.levelNumber != 15, GameObject.FindGameObjectsWithTag("spn").Length > 0);
			Assert.Empty(Play.Errors);
		}
	}

	[Fact]
	public void Play_turns_on_the_player_hud_controls_minimap_spawners_and_clock()
	{
		var cc = Play.Level(5);
		cc.Play();
		Play.Wait(0.1f);
		Assert.True(cc.player.activeSelf && cc.healtbar.activeSelf && cc.controlls.activeSelf && cc.miniMap.GetComponent<Image>().enabled);
		Assert.False(cc.missionDailog.activeSelf);
		Assert.True(cc.healtbar.transform.GetChild(2).gameObject.activeSelf);
		Assert.Equal(4, Play.Enemies.Length);
	}

	[Fact]
	public void Hud_shows_time_left_cash_and_kills()
	{
		var cc = Play.Level(5);
		// Set after the load, which resets cash to 0, so the HUD must show 70.
		PlayerPrefs.SetInt("myCash", 70);
		cc.Play();
		Play.Wait(2);
		Play.Kill(1);
		// About 2.2 s after Play (Wait 2 plus Kill's two 0.1 s waits), the clock reads 57.
		Assert.Equal("57", cc.timeText.GetComponent<Text>().text);
		Assert.Equal("70", cc.cashText.GetComponent<Text>().text);
		Assert.Equal("1", cc.EnemiesKilled.GetComponent<Text>().text);
	}

	[Fact]
	public void Kill_goal_wins_once_with_the_coins_and_the_unlock()
	{
		var cc = Play.Level(3);
		cc.Play();
		// The kill goal is 4: three kills do not win and the fourth wins within 1.5 s. 3 s later
		// cash is 150 from the 0 set at load, LevelOpen is 4 and time is frozen.
		Play.Kill(3);
		Assert.False(cc.winDialog.activeSelf);
		Play.Kill(1);
		Play.Wait(1.5f);
		Assert.True(cc.winDialog.activeSelf);
		Play.Wait(3);
		Assert.Equal(150, PlayerPrefs.GetInt("myCash"));
		Assert.Equal(4, PlayerPrefs.GetInt("LevelOpen"));
		Assert.Equal(0, Time.timeScale);
		// Start reloads and resets cash to 0. A win with a pause and resume in the middle still
		// pays 150 just once.
		cc = Play.Start(3);
		foreach (var enemy in Play.Enemies) enemy.GetComponent<Shooter>().ApplyDamage(1000);
		cc.PauseGame();
		Play.Wait(3);
		cc.ResumeGame();
		Play.Wait(2);
		Assert.Equal(150, PlayerPrefs.GetInt("myCash"));
	}

	[Fact]
	public void Levels_8_and_9_send_a_second_wave_after_nine_kills_that_keeps_the_rifle_flash_and_count_tanks()
	{
		var cc = Play.Level(8);
		cc.Play();
		cc.GunPickAndHolster();
		Play.Wait(0.1f);
		// There are 10 enemies at start and 2 after 8 kills. The ninth kill brings a wave of 6 (2
		// - 1 + 6 = 7), and the rifle stays picked.
		Assert.Equal(10, Play.Enemies.Length);
		Play.Kill(8);
		Assert.Equal(2, Play.Enemies.Length);
		Play.Kill(1);
		Assert.Equal(7, Play.Enemies.Length);
		Assert.True(FireController.isPicked);
		Play.Kill(1);
		Play.Wait(1.5f);
		Assert.True(cc.winDialog.activeSelf);
	}

	[Fact]
	public void The_unlock_is_only_raised()
	{
		var cc = Play.Level(3);
		// With LevelOpen already 9, LevelSuccess on level 3 leaves it at 9.
		PlayerPrefs.SetInt("LevelOpen", 9);
		cc.LevelSuccess();
		Assert.Equal(9, PlayerPrefs.GetInt("LevelOpen"));
	}

	[Fact]
	public void Knife_level_2_lights_the_marker_at_the_kill_goal_and_wins_after_its_video()
	{
		var cc = Play.Level(2);
		cc.Play();
		Play.Kill(2);
		// The marker turns on with the third kill. (30, 10) then hides the player and starts the
		// end video, and 3 s later video 4 and the win show, with Knife2 in the scene.
		var marker = cc.level2EndVideo[0].GetComponent<MapMarker>();
		Assert.False(marker.isActive);
		Play.Kill(1);
		Assert.True(marker.isActive);
		Play.Move(cc.player, 30, 10);
		Play.Wait(0.1f);
		Assert.False(cc.player.activeSelf);
		Assert.True(cc.level2EndVideo[1].activeSelf);
		Play.Wait(3);
		Assert.True(cc.level2EndVideo[4].activeSelf && cc.winDialog.activeSelf);
		Assert.NotNull(GameObject.Find("Knife2"));
	}

	[Fact]
	public void Knife_level_1_takes_the_knife()
	{
		var cc = Play.Level(1);
		cc.Play();
		// Reaching (30, 0) removes Knife1 and wins within 1.5 s.
		Play.Move(cc.player, 30, 0);
		Play.Wait(1.5f);
		Assert.Null(GameObject.Find("Knife1"));
		Assert.True(cc.winDialog.activeSelf);
	}

	[Fact]
	public void Level_10_wins_with_a_jump_after_the_alert()
	{
		var cc = Play.Level(10);
		cc.Play();
		Play.Kill(3);
		// Three kills raise the alert, video 2, for under 4 s; reaching z -40 then wins with video
		// 3.
		Assert.True(cc.level10StartVideo[2].activeSelf);
		Play.Wait(4);
		Assert.False(cc.level10StartVideo[2].activeSelf);
		Play.Move(cc.player, 0, -40);
		Play.Wait(1.5f);
		Assert.True(cc.level10StartVideo[3].activeSelf && cc.winDialog.activeSelf);
	}

	[Fact]
	public void Level_10_fails_without_a_jump_in_20_seconds()
	{
		var cc = Play.Level(10);
		cc.Play();
		Play.Kill(3);
		// Life is still full 23.8 s later; 3 s after that the crash video and the lose dialog
		// show.
		Play.Wait(23.8f);
		Assert.Equal(1, Play.Life);
		Play.Wait(3);
		Assert.True(cc.level10StartVideo[1].activeSelf && cc.loseDialog.activeSelf);
		Assert.Equal("Kill before the Plane Crash!", cc.loseDialog.transform.GetChild(0).GetComponent<Text>().text);
	}

	[Fact]
	public void Ending_dialog_slides_in_and_skip_slides_it_out_and_wins()
	{
		var cc = Play.Level(4);
		cc.Play();
		Play.Kill(4);
		Play.Wait(2);
		// Four kills slide the ending dialog to x 0 and hold back the win; Skip slides it to -810,
		// wins and pays 150.
		Assert.Equal(0, cc.Dailog.transform.localPosition.x, 1);
		Assert.False(cc.winDialog.activeSelf);
		cc.Skip();
		Play.Wait(2);
		Assert.Equal(-810, cc.Dailog.transform.localPosition.x, 1);
		Assert.True(cc.winDialog.activeSelf);
		Assert.Equal(150, PlayerPrefs.GetInt("myCash"));
	}

	[Fact]
	public void Clock_counts_down_and_times_out()
	{
		var cc = Play.Level(5);
		cc.Play();
		// With the player far off at z -500, the clock has not run out at 59.5 s but has by 60.5
		// s, freezing time.
		Play.Move(cc.player, 0, -500);
		Play.Wait(59.5f);
		Assert.False(cc.timeDialog.activeSelf);
		Play.Wait(1);
		Assert.True(cc.timeDialog.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Pause_freezes_play_and_resume_goes_on_with_the_clock()
	{
		var cc = Play.Level(5);
		cc.Play();
		Play.Wait(1);
		cc.PauseGame();
		// Read at the pause: the number is unchanged after 5 s with the player hidden, and 1 to 2
		// lower 2 s after resume.
		var paused = int.Parse(cc.timeText.GetComponent<Text>().text);
		Play.Wait(5);
		Assert.True(cc.pauseDialog.activeSelf);
		Assert.False(cc.player.activeSelf);
		Assert.Equal(paused, int.Parse(cc.timeText.GetComponent<Text>().text));
		cc.ResumeGame();
		Play.Wait(2);
		Assert.False(cc.pauseDialog.activeSelf);
		Assert.True(cc.player.activeSelf);
		Assert.InRange(paused - int.Parse(cc.timeText.GetComponent<Text>().text), 1, 2);
	}

	[Fact]
	public void Life_at_zero_destroys_the_player_with_its_effects_and_shows_the_lose_dialog()
	{
		var cc = Play.Level(3);
		cc.Play();
		Play.Wait(0.1f);
		// Life 0 destroys the player within 3 frames and puts DieEffect under GameManager. The
		// lose dialog shows only after 2.2 s plus one 0.3 s step, with exactly one interstitial
		// logged and time frozen.
		cc.gameManager.GetComponent<PlayerHealthSystem>().Life = 0;
		Play.Wait(0.1f);
		Assert.True(cc.player == null);
		Assert.Same(cc.gameManager.transform, GameObject.Find("DieEffect(Clone)").transform.parent);
		Assert.False(cc.loseDialog.activeSelf);
		Play.Wait(2.2f);
		Engine.Step(0.3f);
		Assert.True(cc.loseDialog.activeSelf);
		Assert.Single(Play.Log, "Ads: interstitial shown");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Hunger_drains_on_a_food_level_and_fails_it_when_empty()
	{
		var cc = Play.Level(6);
		// Play is never pressed, yet level 6 drains: half after 100 s, and empty and lost by 203
		// s. Level 5 keeps bloodLife at 1.
		Play.Wait(100);
		Assert.Equal(0.5f, PlayerHealthSystem.bloodLife, 2);
		Play.Wait(103);
		Assert.True(cc.loseDialog.activeSelf);
		Play.Level(5);
		Play.Wait(10);
		Assert.Equal(1, PlayerHealthSystem.bloodLife);
	}

	[Fact]
	public void Replay_next_level_and_home_load_the_scenes()
	{
		var cc = Play.Level(22);
		// After level 22 comes level 1, then 2, both in scene 1. Replay destroys the old
		// controller and loads a fresh one for the same level with loading hidden. Home loads
		// MainMenu.
		cc.NextLevel();
		Play.Wait(0.1f);
		Assert.Equal(1, LevelManager.Instance.currentLevel.levelNumber);
		Play.Component<CustomContoller>().NextLevel();
		Play.Wait(0.1f);
		Assert.Equal(2, LevelManager.Instance.currentLevel.levelNumber);
		Assert.Equal(1, Application.loadedLevel);
		cc = Play.Component<CustomContoller>();
		cc.Replay();
		Play.Wait(0.1f);
		Assert.True(cc == null);
		Assert.False(Play.Component<CustomContoller>().loading.activeSelf);
		Assert.Equal(2, LevelManager.Instance.currentLevel.levelNumber);
		Play.Component<CustomContoller>().Home();
		Play.Wait(0.1f);
		Assert.Equal("MainMenu", Engine.SceneName);
	}
}
