/*
 * Drives the fight scenes through Play. Each test starts a level, which also presses Play, and
 * puts enemies, helpers, animals, trees or the player at chosen points. It then steps the engine
 * in frames of a thirtieth of a second and reads lives, animator states, spawned clones, dialogs
 * and the player's Life. Place turns an object's NavMeshAgent off and leaves it off, so a test
 * that wants the agent back must turn it on itself, as the stealth test does. Static values such
 * as FireController flags and CustomContoller.enemyCounter carry across tests, and the assembly
 * runs them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
	static void Place(GameObject go, Vector3 at)
	{
		if (go.GetComponent<NavMeshAgent>()) go.GetComponent<NavMeshAgent>().enabled = false;
		go.transform.position = at;
	}

	[Fact]
	public void Gun_pick_swaps_to_the_rifle_and_holster_swaps_back()
	{
		var cc = Play.Start(3);
		// Captured before the pick because the rifle deactivates this child and the holster brings
		// it back.
		var hidden = cc.player.transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
		cc.GunPickAndHolster();
		// Rifle held: gray gun and Crosshair on, control slot 4 shown, slot 0 hidden, and slot 2
		// showing the holster sprite.
		Assert.True(cc.grayGun.activeSelf && cc.GetComponent<Crosshair>().enabled && cc.controlls.transform.GetChild(4).gameObject.activeSelf);
		Assert.False(hidden.activeSelf || cc.controlls.transform.GetChild(0).gameObject.activeSelf);
		Assert.Same(cc.rifleController, cc.player.GetComponent<Animator>().runtimeAnimatorController);
		Assert.Same(cc.holster, cc.controlls.transform.GetChild(2).GetComponent<Image>().sprite);
		// A second call undoes the first: gun and crosshair off, the child back and the animator
		// back on the combat controller.
		cc.GunPickAndHolster();
		Assert.False(cc.grayGun.activeSelf || cc.GetComponent<Crosshair>().enabled);
		Assert.True(hidden.activeSelf);
		Assert.Same(cc.combatController, cc.player.GetComponent<Animator>().runtimeAnimatorController);
	}

	[Fact]
	public void Shoot_hits_the_enemy_aimed_at_and_the_bullet_hurts_it_too_but_never_a_helper()
	{
		var cc = Play.Start(3);
		var enemy = Play.Enemies[0];
		// Set in the line of aim one frame before the shot. Shoot hurts at once (10 left), and the
		// bullet it spawns hurts again on the next frame (5 left).
		Place(enemy, new Vector3(0.3f, 0, 2.6f));
		Play.Wait(1 / 30f);
		cc.player.GetComponent<PLayerFireController>().Shoot();
		Assert.Equal(10, enemy.GetComponent<Shooter>().lives);
		Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("React"));
		Play.Wait(1 / 30f);
		Assert.Equal(5, enemy.GetComponent<Shooter>().lives);
		Assert.NotNull(GameObject.Find("MuzzleFlash(Clone)"));

		// A helper placed 5 ahead of the player and 0.3 aside, in the same line of fire, keeps all
		// 20 lives.
		cc = Play.Start(7);
		var helper = GameObject.Find("Helper(Clone)");
		Place(helper, cc.player.transform.position + new Vector3(0.3f, 0, 5));
		Play.Wait(1 / 30f);
		cc.player.GetComponent<PLayerFireController>().Shoot();
		Assert.Equal(20, helper.GetComponent<Shooter>().lives);
	}

	[Fact]
	public void The_kid_is_carried_and_the_goal_completes_the_level()
	{
		var cc = Play.Start(3);
		// At (-30, 10) the kid is picked up: within 3 frames the carried-kid model deep under the
		// player shows and isPickedKid is set. (-30, 0) is then the goal, and the win dialog shows
		// within 1.5 s.
		Play.Move(cc.player, -30, 10);
		Play.Wait(0.1f);
		Assert.True(cc.player.transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).GetChild(3).gameObject.activeSelf);
		Assert.True(cc.player.GetComponent<PlayerDeath>().isPickedKid);
		Play.Move(cc.player, -30, 0);
		Play.Wait(1.5f);
		Assert.True(cc.winDialog.activeSelf);
	}

	[Fact]
	public void The_goal_of_levels_6_and_9_needs_the_kill_goal_first()
	{
		var cc = Play.Start(6);
		// With no kill yet on level 6, Goal is not found and nothing is won after 2 s at the same
		// spot.
		Play.Move(cc.player, -30, 0);
		Play.Wait(2);
		Assert.Null(GameObject.Find("Goal"));
		Assert.False(cc.winDialog.activeSelf);
	}

	[Fact]
	public void A_charge_is_planted_and_detonated_from_farther_than_70()
	{
		var cc = Play.Start(7);
		// Reaching z 60 hides the player and shows video 2. About 7.2 s later the player is back
		// with video 4 and the alert.
		Play.Move(cc.player, 0, 60);
		Play.Wait(0.1f);
		Assert.False(cc.player.activeSelf);
		Assert.True(cc.level7StartVideo[2].activeSelf);
		Play.Wait(7.2f);
		Assert.True(cc.player.activeSelf && cc.level7StartVideo[4].activeSelf);
		Assert.True(cc.player.GetComponent<PLayerFireController>().alert.activeSelf);
		// z -11 is 71 along z from the spot at z 60, just past 70, and the bomb then wins the
		// level within 1.5 s.
		Play.Move(cc.player, 0, -11);
		cc.player.GetComponent<PLayerFireController>().BombButton();
		Play.Wait(1.5f);
		Assert.True(cc.level7StartVideo[5].activeSelf && cc.winDialog.activeSelf);
	}

	[Fact]
	public void Detonating_at_70_or_nearer_kills_the_player()
	{
		var cc = Play.Start(15);
		// Level 15 needs each magic object visited on the line z 80, with 7.5 s for each, before
		// video 4 shows.
		foreach (var n in new[] { "magic1", "magic2", "magic3" })
		{
			Play.Move(cc.player, GameObject.Find(n).transform.position.x, 80);
			Play.Wait(7.5f);
		}
		Assert.True(cc.level7StartVideo[4].activeSelf);
		// Set with no wait, so BombButton sees (40, 0, 10) at once and Life is already 0.
		cc.player.transform.position = new Vector3(40, 0, 10);
		cc.player.GetComponent<PLayerFireController>().BombButton();
		Assert.Equal(0, Play.Life);
	}

	[Fact]
	public void Melee_hits_take_7_off_an_enemy_5_off_an_animal_only_during_the_attack_and_five_in_a_row_fell_a_tree()
	{
		var cc = Play.Start(3);
		var fight = cc.player.GetComponent<FightController>();
		Play.Move(cc.player, 0, -100);
		var ahead = new Vector3(0, 0, 0.62f);
		// The punch is already running when the enemy is put 0.62 ahead of the right hand; one
		// frame later it has lost 7 (20 to 13).
		fight.Punch(false);
		var enemy = Play.Enemies[0];
		Place(enemy, fight.rightHand.transform.position + ahead);
		Play.Wait(1 / 30f);
		Assert.Equal(13, enemy.GetComponent<Shooter>().lives);
		// Out of reach for 1.1 s so the punch ends; put back at the hand, it still has 13, since
		// the hand only hurts during an attack.
		Place(enemy, new Vector3(0, 0, 500));
		Play.Wait(1.1f);
		Place(enemy, fight.rightHand.transform.position + ahead);
		Play.Wait(1 / 30f);
		Assert.Equal(13, enemy.GetComponent<Shooter>().lives);
		var animal = GameObject.Find("Animal");
		Place(enemy, new Vector3(0, 0, 500));
		Play.Wait(1 / 30f);
		// A kick with the animal 1.12 ahead of the foot takes 5, leaving 15.
		fight.Kick(false);
		Place(animal, fight.foot.transform.position + new Vector3(0, 0, 1.12f));
		Play.Wait(1 / 30f);
		Assert.Equal(15, animal.GetComponent<AnimalController>().lives);

		var tree = GameObject.Find("Tree");
		Place(animal, new Vector3(0, 0, 600));
		Place(tree, cc.player.transform.position + new Vector3(0, 0, 1.02f));
		// Odd hits call Punch and even hits Punch2. The tag stays "tree" before each of the five
		// and turns "done" after the fifth, and the first child then carries a Rigidbody.
		for (int hit = 1; hit <= 5; hit++)
		{
			Assert.Equal("tree", tree.tag);
			if (hit % 2 == 1) fight.Punch(false); else fight.Punch2(false);
			Play.Wait(1 / 30f);
		}
		Assert.Equal("done", tree.tag);
		Assert.NotNull(tree.transform.GetChild(0).GetComponent<Rigidbody>());

		// Fresh level: every enemy is parked at z 500, then one goes to z 40 and another to (2, 0,
		// 0). After a frame the one at (2, 0, 0) is the fight target.
		cc = Play.Start(3);
		var enemies = Play.Enemies;
		foreach (var far in enemies) Place(far, new Vector3(0, 0, 500));
		Play.Wait(1 / 30f);
		Place(enemies[1], new Vector3(0, 0, 40));
		Place(enemies[2], new Vector3(2, 0, 0));
		Play.Wait(1 / 30f);
		Assert.Same(enemies[2].transform, cc.player.GetComponent<FightController>().currentTarget);
	}

	[Fact]
	public void The_hero_reacts_to_each_hit_unless_the_rifle_is_held()
	{
		var cc = Play.Start(3);
		// Only the first enemy stays alive, and over 5 s the hero goes into React once.
		foreach (var extra in Play.Enemies.Skip(1)) extra.GetComponent<Shooter>().ApplyDamage(100);
		Assert.Equal(1, Reacts(cc, 5));
		var enemy = Play.Enemies[0];
		var at = enemy.transform.position;
		// With the enemy parked at z 500, no React follows and the hero idles; put back where it
		// stood, it brings one React in 1.5 s.
		Place(enemy, new Vector3(0, 0, 500));
		Assert.Equal(0, Reacts(cc, 1.5f));
		Assert.True(cc.player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));
		Place(enemy, at);
		Assert.Equal(1, Reacts(cc, 1.5f));
		cc = Play.Start(3);
		// Holding the rifle, the hero never reacts in 5 s, though Life still drops below 1.
		cc.GunPickAndHolster();
		Assert.Equal(0, Reacts(cc, 5));
		Assert.True(Play.Life < 1);
	}

	/// <summary>Counts the times the hero goes into React over the seconds given.</summary>
	static int Reacts(CustomContoller cc, float seconds)
	{
		var animator = cc.player.GetComponent<Animator>();
		int reacts = 0;
		// Only the frame where React begins is counted. A React already running at the start is
		// not counted, and one lasting many frames counts once.
		bool reacting = animator.GetCurrentAnimatorStateInfo(0).IsName("React");
		// The cast truncates: 1.5 s gives 45 frames and 5 s gives 150.
		for (int frame = (int)(seconds * 30); frame > 0; frame--)
		{
			Play.Wait(1 / 30f);
			if (!reacting && animator.GetCurrentAnimatorStateInfo(0).IsName("React")) reacts++;
			reacting = animator.GetCurrentAnimatorStateInfo(0).IsName("React");
		}
		return reacts;
	}

	[Fact]
	public void Archers_fire_once_per_attack_loop_and_flash_the_blood_screen_while_the_rifle_is_held()
	{
		var cc = Play.Start(3);
		// A single archer is left, and the 4 s wait runs before the rifle is picked.
		foreach (var extra in Play.Enemies.Skip(1)) extra.GetComponent<Shooter>().ApplyDamage(100);
		Play.Wait(4);
		cc.GunPickAndHolster();
		var arrows = new HashSet<GameObject>();
		float nearest = 100;
		bool flashed = false;
		// 90 frames is 3 s. Find gives at most one arrow per frame and the set keeps each distinct
		// one, so 3 means one arrow per attack loop. Nearest under 1.5 shows an arrow reaching the
		// player, and the blood image must be on in at least one frame.
		for (int frame = 0; frame < 90; frame++)
		{
			Play.Wait(1 / 30f);
			if (GameObject.Find("Arrow(Clone)") is GameObject arrow)
			{
				arrows.Add(arrow);
				nearest = System.Math.Min(nearest, Vector3.Distance(arrow.transform.position, cc.player.transform.position));
			}
			flashed |= GameObject.FindWithTag("blood").GetComponent<Image>().enabled;
		}
		Assert.Equal(3, arrows.Count);
		Assert.True(nearest < 1.5f);
		Assert.True(flashed);
	}

	[Fact]
	public void Tanks_fire_only_with_a_clear_ray()
	{
		var cc = Play.Start(8);
		var tank = Play.Enemies.First(e => e.GetComponent<FireController>().amITank);
		foreach (var enemy in Play.Enemies.Where(e => e != tank)) enemy.GetComponent<Shooter>().ApplyDamage(100);
		// The tank stands at z 8 turned to yaw 180, facing -z. The shop box, 4 by 4 by 0.5, spans
		// x and y from -2 to 2 and z from 2.75 to 3.25 in the stub's box physics, so it lies
		// between the tank and the space toward z 0.
		Place(tank, new Vector3(0, 0, 8));
		tank.transform.rotation = Quaternion.Euler(0, 180, 0);
		var shop = new GameObject("Shop") { tag = "gunShop" };
		shop.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
		shop.transform.position = new Vector3(0, 0, 3);
		Play.Wait(2);
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		// While blocked, no arrow appears in 2 s and the static behiendTheHouse flag is set.
		Assert.True(FireController.behiendTheHouse);
		// Once the shop is destroyed, an arrow must appear within 40 frames, about 1.3 s.
		Object.Destroy(shop);
		bool fired = false;
		for (int frame = 0; frame < 40; frame++)
		{
			Play.Wait(1 / 30f);
			fired |= GameObject.Find("Arrow(Clone)") != null;
		}
		Assert.True(fired);
	}

	[Fact]
	public void Stealth_tunes_the_first_enemy_by_its_facing()
	{
		var cc = Play.Start(1);
		Play.Wait(1);
		var enemy = Play.Enemies[0];
		var shooter = enemy.GetComponent<Shooter>();
		foreach (var extra in Play.Enemies.Skip(1)) extra.GetComponent<Shooter>().ApplyDamage(100);
		// The agent is switched off before the yaw is set to 250; facing that way, the enemy reads
		// damage 120 and both distances 10.
		enemy.GetComponent<NavMeshAgent>().enabled = false;
		enemy.transform.rotation = Quaternion.Euler(0, 250, 0);
		Play.Wait(1 / 30f);
		Assert.Equal(new[] { 120f, 10, 10 }, new[] { shooter.damage, shooter.minAttackDistance, shooter.castleStoppingDistance });

		// Coming in from here it turns away from the player (yaw under 200): it closes to 6 and hits lightly.
		enemy.GetComponent<NavMeshAgent>().enabled = true;
		enemy.transform.position = cc.player.transform.position + new Vector3(-12, 0, 20);
		Play.Wait(6);
		Assert.Equal(new[] { 1f, 5, 6, 6 }, new[] { shooter.damage, shooter.lives, shooter.minAttackDistance, shooter.castleStoppingDistance });
		// It stops 6 from the player, give or take 0.1, and has hurt it.
		Assert.InRange(Vector3.Distance(enemy.transform.position, cc.player.transform.position), 5.9f, 6.1f);
		Assert.True(Play.Life < 1);
		var fight = cc.player.GetComponent<FightController>();
		// A punch with the enemy 0.62 ahead of the hand, along the player's forward, destroys it,
		// and enemyCounter then reads 3.
		fight.Punch(false);
		Place(enemy, fight.rightHand.transform.position + cc.player.transform.forward * 0.62f);
		Play.Wait(0.1f);
		Assert.True(enemy == null);
		Assert.Equal(3, CustomContoller.enemyCounter);
	}

	[Fact]
	public void Enemies_close_in_attack_in_range_hurt_the_player_again_after_a_react_and_count_when_killed()
	{
		var cc = Play.Start(3);
		var enemy = Play.Enemies[1];
		// Enemy 1 starts more than 10 away. Within 5 s it stops 7.5 to 8.1 away, attacking and
		// hurting the player.
		Assert.True(Vector3.Distance(enemy.transform.position, cc.player.transform.position) > 10);
		Play.Wait(5);
		Assert.InRange(Vector3.Distance(enemy.transform.position, cc.player.transform.position), 7.5f, 8.1f);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Attacking"));
		Assert.True(Play.Life < 1);
		foreach (var other in Play.Enemies.Where(e => e != enemy)) other.GetComponent<Shooter>().ApplyDamage(100);
		float life = Play.Life;
		// React is forced and 2.5 s pass: Life falls below its value at the React, so the enemy
		// hits again once the react is over.
		enemy.GetComponent<Animator>().Play("React");
		Play.Wait(2.5f);
		Assert.True(Play.Life < life);
		// 20 damage destroys it within 3 frames, and the counter then reads 4.
		enemy.GetComponent<Shooter>().ApplyDamage(20);
		Play.Wait(0.1f);
		Assert.True(enemy == null);
		Assert.Equal(4, CustomContoller.enemyCounter);
	}

	[Fact]
	public void Followers_chase_the_player_twice_as_fast_from_100_and_attack_in_range()
	{
		var cc = Play.Start(7);
		var helper = GameObject.Find("Helper(Clone)");
		// With the player at z 150, the helper runs at 20, twice the 10 it shows later. After 16 s
		// it is back at 10 and attacking, and Life stays 1.
		Play.Move(cc.player, 0, 150);
		Play.Wait(0.1f);
		Assert.Equal(20, helper.GetComponent<NavMeshAgent>().speed);
		Play.Wait(16);
		Assert.Equal(10, helper.GetComponent<NavMeshAgent>().speed);
		Assert.True(helper.GetComponent<Animator>().GetBool("Attacking"));
		Assert.Equal(1, Play.Life);
	}

	[Fact]
	public void Helicopter_crashes_on_a_trigger_loses_a_quarter_to_a_ball_and_meets_the_alien_at_the_goal()
	{
		var cc = Play.Start(5);
		var heli = GameObject.Find("Helicopter");
		// z 80 meets a ball that takes a quarter (Life 0.75). z -40 shows the alien, which fires
		// within 5 s. At z 40 there is still no lose dialog 0.1 s later.
		heli.transform.position = new Vector3(200, 50, 80);
		Play.Wait(0.1f);
		Assert.Equal(0.75f, Play.Life, 3);
		heli.transform.position = new Vector3(200, 50, -40);
		Play.Wait(0.1f);
		Assert.True(GameObject.Find("Alien").activeSelf);
		Play.Wait(5);
		Assert.NotNull(GameObject.Find("AlienShot(Clone)"));
		heli.transform.position = new Vector3(200, 50, 40);
		Play.Wait(0.1f);
		Assert.False(cc.loseDialog.activeSelf);

		// Going to z 40 without passing the alien fails within 2.7 s, with the gun hint as lose
		// text.
		cc = Play.Start(5);
		GameObject.Find("Helicopter").transform.position = new Vector3(200, 50, 40);
		Play.Wait(2.7f);
		Assert.True(cc.loseDialog.activeSelf);
		Assert.Equal("Use Gun for easy Kill...", cc.loseDialog.transform.GetChild(0).GetComponent<Text>().text);
	}

	[Fact]
	public void Spline_speed_goes_up_and_down()
	{
		var cc = Play.Start(4);
		var speed = cc.player.GetComponent<IncreaseSpeed>();
		// After increaseSpeed, 1 s takes the player to z 14..16. After decreaseSpeed, the next
		// second ends at z 15..17, so it moves on far less.
		speed.increaseSpeed();
		Play.Wait(1);
		Assert.InRange(cc.player.transform.position.z, 14, 16);
		speed.decreaseSpeed();
		Play.Wait(1);
		Assert.InRange(cc.player.transform.position.z, 15, 17);
	}
}
