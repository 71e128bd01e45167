/*
 * Starts play with argument 1 and steers the player with one upward drag. It checks that speed
 * climbs to LEVEL3 with matching sounds, HUD sprites, jewel position and smoke. Speed then holds
 * steady while the drag stays, and letting go brakes back to LEVEL1 in reverse sound order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SteeringTests : PlayTest
{
    [Fact]
    public void ADragAcceleratesToLevelThreeHoldsSpeedAndLettingGoBrakes()
    {
        Play(1);
        var pc = Player;
        var arrow = Find<Image>("Canvas/InputArrowCanvas/InputArrow");
        Drag(0f, 1f, 300f, 3);
        // While the drag is live, the input arrow is fully opaque.
        Assert.Equal(1f, arrow.color.a);
        Hold(0f, 1f, 300f, () => pc.SpdLevel == PlayerController.LEVEL3, 600);
        Assert.Equal(new[] { "se_player_speedup_phase1", "se_player_speedup_phase2" }, Host.Played.Where(n => n.Contains("speed")));
        var hud = Find<Image>("Canvas/SpeedLevel");
        Hold(0f, 1f, 300f, () => hud.sprite.name == "SpeedLevel3", 3);
        Assert.Equal("SpeedLevelColor3", Find<Image>("Canvas/SpeedLevelColor").sprite.name);
        Assert.True(pc.transform.position.z > 1f && System.Math.Abs(pc.transform.position.x) < 0.01f);
        var jewel = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_parent").transform;
        // The jewel trails the player by at most 0.15 on z and sits 0.5 below it, to three decimal
        // places.
        Assert.InRange(pc.transform.position.z - jewel.position.z, 0f, 0.15f);
        Assert.Equal(pc.transform.position.y - 0.5f, jewel.position.y, 3);
        Assert.NotNull(GameObject.Find("smoke2"));

        float speed = pc.Speed;
        int frames = 0;
        // The counter makes the condition true only on its 51st check, so the drag is held that
        // long before speed is compared with the value captured above.
        Hold(0f, 1f, 100f, () => ++frames > 50, 60);
        Assert.InRange(pc.Speed, speed - 0.3f, speed + 0.3f);
        Assert.InRange(arrow.color.a, 0.25f, 0.75f);

        Release();
        Frames(1);
        Assert.Equal(0f, arrow.color.a);
        Until(() => pc.Speed == 0f, 300);
        Assert.Equal(PlayerController.LEVEL1, pc.SpdLevel);
        // Braking plays phase two before phase one, the reverse of speeding up.
        Assert.Equal(new[] { "se_player_speeddown_phase2", "se_player_speeddown_phase1" }, Host.Played.Where(n => n.Contains("speeddown")));
        Until(() => GameObject.Find("smoke2") == null, 100);
        NoErrors();
    }
}
