/*
 * A bullet fired with the player at z -100 still exists 4.9 s later, is gone by 5.1 s, and logs no
 * error.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void A_bullet_that_hits_nothing_is_gone_after_five_seconds()
	{
		var cc = Play.Level(3);
		cc.Play();
		Play.Move(cc.player, 0, -100);
		cc.player.GetComponent<PLayerFireController>().Shoot();
		Play.Wait(4.9f);
		Assert.NotNull(GameObject.Find("Bullet(Clone)"));
		Play.Wait(0.2f);
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		Assert.Empty(Play.Errors);
	}
}
