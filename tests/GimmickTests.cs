/*
 * Plays stages and moves the player straight onto each gimmick: coins, dropped coins, crates,
 * stone blocks, mummies, a shield mummy, a rolling rock, sand and tutorial triggers. Each test
 * then checks the sounds, coin counts and pooled effect objects that result. Place sets the
 * player's pose and speed directly, so no steering is needed. NextPercent seeds the random draw
 * that decides whether a broken object drops a coin.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GimmickTests : PlayTest
{
    /// <summary>
    /// Takes the in_index-th child named in_name under GimmickManager, in child order; ElementAt
    /// throws when there are fewer such children.
    /// </summary>
    static Transform Gimmick(string in_name, int in_index = 0)
    {
        var gimmicks = GameObject.Find("Manager/ObjectManager/GimmickManager").transform;
        return Enumerable.Range(0, gimmicks.childCount).Select(gimmicks.GetChild).Where(t => t.name == in_name).ElementAt(in_index);
    }

    /// <summary>Lets a knockback play out, then puts the player at a ground point, moving at a speed along z.</summary>
    static void Place(float in_x, float in_z, float in_speed = 0f)
    {
        // Waits out any running knockback before setting the position and a velocity along z only.
        Until(() => !KnockedBack, 120);
        Player.transform.position = new Vector3(in_x, 1f, in_z);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, in_speed);
    }

    static CoinUIScript Coins { get { return Find<CoinUIScript>("Canvas/CoinCanvas/CoinBack"); } }

    /// <summary>
    /// Counts the entries in Host.sounds whose clip has this name, so repeated plays of one clip
    /// count separately.
    /// </summary>
    static int Drawn(string in_name) { return Host.sounds.Count(s => s.clip.name == in_name); }

    /// <summary>Seeds Random so that the next Range(0, 100) is below the limit or not.</summary>
    static void NextPercent(bool in_below, int in_limit)
    {
        // Tries seeds 0 to 999 and takes the first one whose first Next(0, 100) is below in_limit
        // or not, as in_below asks; First throws if no seed fits. For in_below false with a limit
        // of 15, the seed's first draw must be 15 or more.
        int seed = Enumerable.Range(0, 1000).First(s => (new System.Random(s).Next(0, 100) < in_limit) == in_below);
        Host.Seed(seed);
    }

    [Fact]
    public void TouchingACoinCountsItAndTheHudSlidesInAndCounts()
    {
        Play(1);
        var coin = Gimmick("coin");
        float y = coin.position.y;
        Place(4f, 10f);
        Frames(1);
        // Placed at (4, 10), the player touches the coin within one frame: the count rises to 1
        // and the pickup sound plays once.
        Assert.Equal(1, Coins.CoinNum);
        Assert.Equal(1, Drawn("se_get_coin"));
        Frames(13);
        // Thirteen frames later the coin HUD has slid to x 29, and both digit images then show the
        // "ui_coin_num1" sprite.
        Assert.Equal(29f, Coins.GetComponent<RectTransform>().anchoredPosition.x);
        Until(() => Find<Image>("Canvas/CoinCanvas/CoinBack/Num1").sprite.name == "ui_coin_num1", 30);
        Assert.Equal("ui_coin_num1", Find<Image>("Canvas/CoinCanvas/CoinBack/Plus1").sprite.name);
        // The touched coin rises more than 2 units and is then destroyed.
        Assert.True(coin.position.y > y + 2f);
        Until(() => coin == null, 30);
        NoErrors();
    }

    [Fact]
    public void ADroppedCoinFallsLandsRisesAndGoesBackToThePoolWithOneSound()
    {
        Play(1);
        Function.Common.DropCoin(new Vector3(0f, 0.6f, 5f), 3);
        var coins = Host.Roots("dropcoin").Select(c => c.transform).ToArray();
        // Dropping 3 coins puts twelve "dropcoin" roots in the scene, only three of them active,
        // so the rest wait in a pool.
        Assert.Equal(12, coins.Length);
        coins = coins.Where(c => c.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(3, coins.Length);
        Frames(5);
        Assert.All(coins, c => Assert.True(c.position.y > 0.6f));
        Until(() => Drawn("se_get_manycoin") == 1, 200);
        // The three coins together play one "se_get_manycoin" and no "se_get_coin", rise to y 3.5
        // and are deactivated.
        Until(() => coins.All(c => c.position.y == 3.5f), 100);
        Assert.Equal(1, Drawn("se_get_manycoin"));
        Assert.Equal(0, Drawn("se_get_coin"));
        Until(() => coins.All(c => !c.gameObject.activeInHierarchy), 100);
        Function.Common.DropCoin(new Vector3(0f, 0.6f, 5f), 1);
        // A second drop reuses the pool: there are still twelve roots, and one of them is active.
        Assert.Equal(12, Host.Roots("dropcoin").Count);
        Assert.Single(Host.Roots("dropcoin"), c => c.activeInHierarchy);
        NoErrors();
    }

    static bool Active(string in_root) { return Host.Roots(in_root).Any(o => o.activeInHierarchy); }

    [Fact]
    public void ACrateBreaksAtEveryLevelSlowingALevelOnePlayerAndMayDropACoin()
    {
        Play(2);
        var crate = Gimmick("w_block");
        // A seed whose draw is below 5 makes the crate drop a coin. At speed 1.5 the level-one hit
        // cuts the speed to between 0.4 and 0.6 and leaves debris and smoke active. The crate is
        // gone a frame later, and the debris deactivates within 84 frames.
        NextPercent(true, 5);
        Place(4f, 22.8f, 1.5f);
        Until(() => Drawn("se_player_hit_lv1") == 1, 30);
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.z, 0.4f, 0.6f);
        Assert.Equal(1, Coins.CoinNum);
        Assert.True(Active("dropcoin"));
        Assert.True(Active("w_block_parts_pref") && Active("breakobject_smoke"));
        Frames(1);
        Assert.True(crate == null);
        Until(() => !Active("w_block_parts_pref"), 84);

        Play(1);
        // On stage 1, with a draw of 15 or more, a hit at speed 5 plays the level-three sound,
        // keeps the speed above 4 and drops no coin.
        NextPercent(false, 15);
        Place(-4f, 18.5f, 5f);
        Until(() => Drawn("se_player_hit_lv3") == 1, 30);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z > 4f);
        Assert.Equal(0, Coins.CoinNum);
        NoErrors();
    }

    [Fact]
    public void AStoneBlockKnocksALevelOnePlayerBackAndBreaksAtLevelTwo()
    {
        Play(2);
        var block = Gimmick("r_block");
        // At speed 1.5 the stone block knocks the player back and is still there 40 frames later;
        // at speed 3 it breaks with the level-two sound, leaving a speed between 1 and 1.5.
        Place(-4f, 14.8f, 1.5f);
        Until(() => Drawn("se_player_knockback_l") == 1, 30);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0f);
        Assert.True(Active("knock_back_small"));
        Frames(40);
        Assert.False(block == null);

        NextPercent(true, 15);
        Place(-4f, 14.8f, 3f);
        Until(() => Drawn("se_player_hit_lv2") == 1, 30);
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.z, 1f, 1.5f);
        Assert.Equal(1, Coins.CoinNum);
        Assert.True(Active("stone_block_parts_pref"));
        Frames(1);
        Assert.True(block == null);
        NoErrors();
    }

    [Fact]
    public void AMummyWalksItsPathKnocksAStandingPlayerBackAndIsDefeatedByAMovingOne()
    {
        Play(3);
        var mummy = Gimmick("mummy_0");
        // The mummy walks to x 2 with "Move" set, stands there with "Move" cleared, then walks on
        // past 2.5.
        Until(() => System.Math.Abs(mummy.position.x - 2f) < 0.1f, 200);
        Assert.True(mummy.GetComponent<Animator>().bools["Move"]);
        Frames(10);
        Assert.InRange(mummy.position.x, 1.9f, 2.1f);
        Assert.False(mummy.GetComponent<Animator>().bools["Move"]);
        Until(() => mummy.position.x > 2.5f, 100);

        // A player standing 0.8 to the mummy's left is knocked back along negative x, and dragging
        // afterwards moves it forward again.
        Place(mummy.position.x - 0.8f, mummy.position.z);
        Until(() => Drawn("se_player_knockback_l") == 1, 5);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.x < 0f);
        Until(() => !KnockedBack, 60);
        Drag(0f, 1f, 300f, 2);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z > 0f);

        Play(3);
        mummy = Gimmick("mummy_0");
        // On a fresh play, running into the mummy at speed 3 from 1.3 units behind along z gives 2
        // coins and the "ConflictingPlayer" trigger. It also deactivates the mummy's last child
        // and plays the death sound once, and the mummy is destroyed within 72 frames.
        Place(mummy.position.x, mummy.position.z - 1.3f, 3f);
        Until(() => Coins.CoinNum == 2, 30);
        Assert.Contains("ConflictingPlayer", mummy.GetComponent<Animator>().triggers);
        Assert.False(mummy.GetChild(mummy.childCount - 1).gameObject.activeInHierarchy);
        Assert.Equal(1, Drawn("se_mummy_dead"));
        Until(() => mummy == null, 72);
        NoErrors();
    }

    [Fact]
    public void AShieldMummyTurnsToFaceGuardsItsFrontAndFallsFromBehind()
    {
        Play(4);
        var mummy = Gimmick("s_mummy");
        var animator = mummy.GetComponent<Animator>();
        // A player at (-1, 20) sets "WithinSearchRange" and "Rotate" within two frames and plays
        // the find sound; the mummy stops turning at a yaw near 90.
        Place(-1f, 20f);
        Frames(2);
        Assert.True(animator.bools["WithinSearchRange"] && animator.bools["Rotate"]);
        Assert.Equal(1, Drawn("se_mummy_find"));
        Until(() => !animator.bools["Rotate"], 150);
        Assert.InRange(mummy.eulerAngles.y, 89f, 91f);

        Place(-4f, 16.5f);
        Frames(2);
        Until(() => !animator.bools["Rotate"], 200);
        // After the mummy has turned toward (-4, 16.5), a hit at speed 3 from z 18.3 is guarded:
        // small knockback, the "knock_back" effect, no coins.
        Place(-4f, 18.3f, 3f);
        Until(() => Drawn("se_player_knockback_s") == 1, 20);
        Assert.Contains("Guard", animator.triggers);
        Assert.True(Active("knock_back"));
        Assert.Equal(0, Coins.CoinNum);

        Place(-4f, 23f);
        Frames(60);
        Until(() => !animator.bools["Rotate"], 200);
        // After the mummy has turned toward (-4, 23), the same start point at speed 5 defeats it
        // for 12 coins.
        Place(-4f, 18.3f, 5f);
        Until(() => Coins.CoinNum == 12, 20);
        Assert.Contains("Defeat", animator.triggers);
        Until(() => mummy == null, 60);
        NoErrors();
    }

    [Fact]
    public void ARockRollsItsPathHopsAndTurnsAtWaitsAndStunsThePlayer()
    {
        Play(3);
        var rock = Gimmick("rock_parent_parent");
        var shadow = Gimmick("rock_shadow");
        int moves = Drawn("se_bigrock_move"), stops = Drawn("se_bigrock_stop");
        Until(() => Drawn("se_bigrock_stop") > stops, 150);
        // The rock first stops at z 18 or z 12, hops above y 2.5 and then turns, so its yaw
        // differs when the move sound plays again.
        Assert.True(System.Math.Abs(rock.position.z - 18f) < 0.1f || System.Math.Abs(rock.position.z - 12f) < 0.1f);
        float yaw = rock.eulerAngles.y;
        Until(() => rock.position.y > 2.5f, 20);
        Frames(1);
        // The shadow stays at y 0.15 and follows the z of the rock's first grandchild.
        Assert.Equal(rock.GetChild(0).GetChild(0).position.z, shadow.position.z);
        Assert.Equal(0.15f, shadow.position.y);
        Until(() => Drawn("se_bigrock_move") > moves, 60);
        Assert.NotEqual(yaw, rock.eulerAngles.y);
        float z = rock.position.z;
        Frames(5);
        // Once rolling, the rock covers 0.3 to 0.5 units of z in five frames.
        Assert.InRange(System.Math.Abs(rock.position.z - z), 0.3f, 0.5f);
        Frames(10);
        // A player put 0.5 to the side of the rolling rock is stunned within three frames: its y
        // scale drops to 0.2 and the stun sound plays once.
        Place(rock.position.x + 0.5f, rock.position.z);
        Frames(3);
        Assert.Equal(0.2f, Player.transform.localScale.y);
        Assert.Equal(1, Drawn("se_player_stun"));
        NoErrors();
    }

    [Fact]
    public void ASandFloorMarksThePlayerOnSandUntilItLeaves()
    {
        Play(2);
        Place(-4f, 29f);
        Frames(2);
        // Standing at (-4, 29) sets SandFlag; moving there plays the player's looping sand sound
        // and makes the "smoke" effect active.
        Assert.True(Player.SandFlag);
        Drag(0f, 1f, 300f, 3);
        Hold(0f, 1f, 300f, () => Player.Speed > 0.5f, 100);
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("se_player_movesand", Host.Played);
        Hold(0f, 1f, 300f, () => Active("smoke"), 50);
        Release();

        Place(0f, 30f);
        Frames(2);
        // At (0, 30) the flag clears at once, and the sound stops a frame later.
        Assert.False(Player.SandFlag);
        Frames(1);
        Assert.False(Player.GetComponent<AudioSource>().isPlaying);
        NoErrors();
    }

    [Fact]
    public void ATutorialTriggerShowsItsBoxOnceAndASeenOneMayShowAnExtra()
    {
        // event_1 is marked as seen before the stage starts.
        PlayerPrefs.SetInt("event_1", 1);
        Play(1);
        var box = Find<Image>("Canvas/Event");
        Place(-5f, 4f);
        Frames(1);
        // The trigger at (-5, 4) shows box 3 and stores event_0 as seen; once that box has
        // finished, entering the same trigger again leaves the box's y scale at 0.
        Assert.Equal("ui_tuto_text_box3", box.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("event_0", 0));
        Until(() => Find<TutorialAnimation>("Canvas/Event").Finish, 300);

        Place(0f, 4f);
        Frames(2);
        Place(-5f, 4f);
        Frames(30);
        Assert.Equal(0f, box.transform.localScale.y);

        Place(-5f, 8f);
        Frames(1);
        // With event_1 seen, the trigger at (-5, 8) shows an EX variant of box 4.
        Assert.StartsWith("ui_tuto_text_box4_EX", box.sprite.name);
        NoErrors();
    }
}
