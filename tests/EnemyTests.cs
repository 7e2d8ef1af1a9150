/*
 * Builds one room per test through World and the example's builders, then steps whole 0.02 s
 * frames with Program.Run and moves the player with Walk. Each test checks what an enemy script
 * leaves behind: the player's HP, the GameMaster's EXP, positions, flags, and whether the enemy
 * can still be found. The Wanderer and the Chaser hurt the player on contact. The Attacker hurts
 * only a solid player from its trigger, and the Smasher lands its super attack after about six
 * seconds.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void WandererHurtsOnContactAndPaysExpOnTheKillingHit()
    {
        Player player = World.Room(() => Program.Room(5));
        Program.Walk(Program.Find<Transform>("Wanderer").position.x);
        // One frame of contact is enough for the Wanderer's hit.
        Program.Run(0.02f);
        Assert.Equal(4, player.GetHP());

        Enemy_Ai_Wanderer wanderer = Program.Find<Enemy_Ai_Wanderer>("Wanderer");
        // 2 damage kills it, and EXP 5 reaches both the GameMaster and the Player.
        wanderer.ApplyDamage(2);
        Assert.Equal((5, 5), (World.Gm.exp, player.currXP));
        // At 0.6 s the death sound has played once but the object remains; by 0.8 s it is gone.
        Program.Run(0.6f);
        Assert.Equal(1, wanderer.GetComponent<AudioSource>().oneShotsPlayed);
        Assert.NotNull(GameObject.Find("Wanderer"));
        Program.Run(0.2f);
        Assert.Null(GameObject.Find("Wanderer"));

        // After this load, 3 damage kills the Wanderer there and EXP reaches 10, against 5 before.
        World.Load(1);
        Program.Find<Enemy_Ai_Wanderer>("Wanderer").ApplyDamage(3);
        Assert.Equal(10, World.Gm.exp);
    }

    [Fact]
    public void ChaserWakesWithinSixUnitsAndChasesForGood()
    {
        Player player = World.Room(() =>
        {
            Program.Room(0);
            Program.Body("Chaser", 10, 1, true).AddComponent<Enemy_Ai_Chaser>().target = Program.Find<Transform>("Player");
        });
        Enemy_Ai_Chaser chaser = Program.Find<Enemy_Ai_Chaser>("Chaser");
        // With the player at 0, 10 units away, the Chaser neither wakes nor moves in 25 frames.
        Program.Run(0.5f);
        Assert.False(chaser.triggered);
        Assert.Equal(10f, chaser.transform.position.x);

        // At x=4 the gap is 6; within 0.5 s the Chaser wakes and moves from 10 to about 8.
        Program.Walk(4);
        Program.Run(0.5f);
        Assert.True(chaser.triggered);
        Assert.InRange(chaser.transform.position.x, 7.9f, 8.1f);
        // Moving 24 units away does not put it back to sleep.
        Program.Walk(-20);
        Program.Run(0.1f);
        Assert.True(chaser.triggered);

        // One frame of contact costs the player one hit, leaving HP 4.
        Program.Walk(chaser.transform.position.x);
        Program.Run(0.02f);
        Assert.Equal(4, player.GetHP());
        // 5 damage kills it within one frame and pays EXP 10.
        chaser.ApplyDamage(5);
        Program.Run(0.02f);
        Assert.Equal(10, World.Gm.exp);
        Assert.Null(GameObject.Find("Chaser"));
    }

    [Fact]
    public void AttackerClosesInAttacksAfterCooldownAndHitsOnlyASolidCollider()
    {
        Player player = World.Room(() => { Program.Room(0); Program.Attacker(20); });
        Enemy_Ai_Attacker attacker = Program.Find<Enemy_Ai_Attacker>("Attacker");
        // With the player 20 units away, the Attacker neither notices nor moves.
        Program.Run(0.5f);
        Assert.False(attacker.playerClose);
        Assert.Equal(20f, attacker.transform.position.x);

        // At 10 units it is close and moves left, but it attacks only after 3 s more.
        Program.Walk(10);
        Program.Run(0.5f);
        Assert.True(attacker.playerClose);
        Assert.True(attacker.transform.position.x < 20);
        Assert.False(attacker.attacking);
        Program.Run(3);
        Assert.True(attacker.attacking);

        // While the player's collider is a trigger, the attack does no harm. Once the collider is
        // solid, a step away and back gives a fresh enter and a hit of 3, from 5 to 2, and the
        // cooldown restarts near 3.
        Collider2D body = player.GetComponent<Collider2D>();
        body.isTrigger = true;
        Program.Walk(attacker.transform.position.x);
        Program.Run(0.02f);
        Assert.Equal(5, player.GetHP());
        body.isTrigger = false;
        Program.Walk(-50);
        Program.Run(0.02f);
        Program.Walk(attacker.transform.position.x);
        Program.Run(0.02f);
        Assert.Equal(2, player.GetHP());
        Assert.InRange(attacker.attackCooldown, 2.9f, 3);

        // The first 60 does not kill; the second does and pays EXP 20.
        attacker.ApplyDamage(60);
        Assert.Equal(0, World.Gm.exp);
        attacker.ApplyDamage(60);
        Assert.Equal(20, World.Gm.exp);
    }

    [Fact]
    public void SmasherSuperAttackAndDeath()
    {
        // The boss room, once loaded, plays levelMusic3.
        World.Begin(("Floor1_Room5", Program.BossRoom));
        World.Load(1);
        Player player = Program.Find<Player>("Player");
        Enemy_Ai_Smasher boss = Program.Find<Enemy_Ai_Smasher>("Smasher");
        AudioSource music = Program.Find<AudioSource>("MusicManager");
        Assert.Equal("levelMusic3", music.clip.name);
        Assert.True(music.isPlaying);

        // Nothing lands in 5.8 s. By 6.1 s the super attack has hit for 3 and pushed the player
        // left, useSuper is off again, and superTimer is back above 5.5.
        Program.Run(5.8f);
        Assert.Equal(5, player.GetHP());
        Program.Run(0.3f);
        Assert.Equal(2, player.GetHP());
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.False(boss.useSuper);
        Assert.True(boss.superTimer > 5.5f);

        // After 2 damage the Gate is gone within two frames, while the Smasher stays until later
        // and then pays EXP 25.
        boss.ApplyDamage(2);
        Program.Run(0.04f);
        Assert.Null(GameObject.Find("Gate"));
        Assert.NotNull(GameObject.Find("Smasher"));
        Program.Run(0.6f);
        Assert.Null(GameObject.Find("Smasher"));
        Assert.Equal(25, World.Gm.exp);
    }
}
