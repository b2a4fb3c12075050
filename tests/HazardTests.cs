/*
 * Checks one hazard or mechanic per test by booting the level that holds it, tapping to start, and
 * then reading positions, states and components at fixed times. Play wraps that start: it boots,
 * waits one second, taps ToucInput and then runs the given commands. Every timing below therefore
 * counts from that tap and depends on where the level places its pieces.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The hazards and mechanics as the example's levels hold them (README lists which level holds
/// what); the llama starts at x -2.5 and runs right once tapped.
/// </summary>
public class HazardTests
{
    static Character Llama { get { return Character._character; } }

    static void Play(string level, params string[] commands)
    {
        Game.Boot(level);
        Game.Run("wait 1", "tap ToucInput");
        Game.Run(commands);
    }

    [Fact]
    public void EachHazardKillsAnUntouchedLlama()
    {
        foreach (string level in new[] { "W2_L1", "W2_L2", "W2_L3", "W2_L4", "W3_L1", "W3_L2", "W3_L3", "W3_L4" })
        {
            // After three seconds of running into the level's hazard, the death has been counted
            // once and the llama is no longer marked finished.
            Play(level, "wait 3");
            Assert.True(Game.God.deaths == 1, level);
            Assert.False(Llama.finished);
            Game.NoErrors();
        }
    }

    [Fact]
    public void LaserReachesTheNearestBlocker()
    {
        Play("W3_L3", "wait 0.1");
        Lasers beam = Game.Get<Lasers>("Laser");
        // The beam stops at the blocker 0.75 units away. The collider is 0.75 long with an offset
        // of half that, 0.375, so it spans from the laser to the blocker, and the light sprite is
        // scaled to the same length.
        Assert.Equal(0.75f, beam._collider2D.size.x, 3);
        Assert.Equal(0.375f, beam._collider2D.offset.x, 3);
        Assert.Equal(0.75f, beam.lightSprite.localScale.x, 3);
    }

    [Fact]
    public void EnemyTurnsAtACurbAndDiesWhenTheButtonsBlockSqueezesIt()
    {
        Play("W2_L3", "wait 0.1");
        Enemy_AI walker = Game.Get<Enemy_AI>("Enemy_AI");
        Assert.Equal(1, walker.dir);
        Assert.True(walker.checkCollision.position.x > walker.transform.position.x);
        // A tap 0.84 s after the start presses the wall button. After 1.5 s more, its pressed
        // model shows and the curb has slid to x 0.75. The walker it squeezed has bled, lost its
        // collider and hidden its model.
        Game.Run("wait 0.74", "tap ToucInput", "wait 1.5");
        Assert.True(Game.Get<WallButton>("WallButton")._models[1].activeSelf);
        Assert.Equal(0.75f, Game.Find("SlidingCurb").transform.position.x, 3);
        Assert.True(walker.bloodFx.activeSelf);
        Assert.False(Game.Get<BoxCollider2D>("Enemy_AI").enabled || walker._model.gameObject.activeSelf);
        Game.Run("wait 4.5");
        Assert.True(Game.Active("LevelComplete"));
        Game.NoErrors();
    }

    [Fact]
    public void SkullArmsItsSpikesAgainEachTimeItIsPassed()
    {
        // Jumping at 1.7 s clears the skull while Spikes0 stays down. Passing the skull arms
        // Spikes1, which kills the llama between x 0 and 0.5.
        Play("W3_L4", "wait 1.7", "tap ToucInput", "wait 1");
        Assert.False(Llama.finished);
        Assert.False(Game.Active("Spikes0"));
        Game.Run("wait 1.5");
        Assert.True(Llama.finished);
        Assert.True(Game.Active("Spikes1"));
        Assert.InRange(Llama.transform.position.x, 0, 0.5f);
    }

    [Fact]
    public void WebHoldsUntilTappedJumperBouncesVentLiftsTeleporterMoves()
    {
        Play("W4_L1", "wait 0.6");
        Assert.Equal(Character.State.Teia, Llama._state);
        Assert.Equal("Teia", Game.Get<Animator>("Teia").currentState);
        float x = Llama.transform.position.x;
        Game.Run("wait 0.5");
        // Held by the web, the llama does not move for half a second.
        Assert.Equal(x, Llama.transform.position.x);
        // A tap frees the llama and it bounces off the jumper, whose collider then turns off.
        // While the press is held over the vent, vertical velocity is exactly 2.
        Game.Run("tap ToucInput", "wait 0.8", "press ToucInput", "wait 0.35");
        Assert.Equal(Character.State.Moving, Llama._state);
        Assert.False(Game.Get<BoxCollider2D>("Jumper").enabled);
        Assert.True(Llama.vent);
        Assert.Equal(2, Llama._rigidbody.velocity.y, 3);
        Game.NoErrors();

        Play("W4_L2", "wait 2.5");
        // At 2.5 s the teleporter has put the llama back left of x -2, near its start at -2.5.
        Assert.True(Llama.transform.position.x < -2);
        Game.Run("wait 4");
        Assert.True(Game.Active("LevelComplete"));
        Game.NoErrors();
    }

    [Fact]
    public void SwitchAndPlateOpenTheirDoorsAndAWallCheckerTurnsTheLlama()
    {
        Play("W4_L3", "wait 0.9");
        Assert.False(Game.Get<DoorLight>("DoorLight").on);
        Assert.True(Game.Find("LightDoor").transform.position.y < 0);
        Assert.Equal(0.6f, Game.Find("Door").transform.position.y, 2);
        Game.Run("wait 0.5");
        // The plate lowers the door within 0.5 s. After 1.1 s more it is back at 0.6, and the wall
        // checker has turned the llama left before x 2.2.
        Assert.True(Game.Find("Door").transform.position.y < 0);
        Game.Run("wait 1.1");
        Assert.Equal(0.6f, Game.Find("Door").transform.position.y, 1);
        Assert.Equal(-1, Llama._direction);
        Assert.True(Llama.transform.position.x < 2.2f);
        Game.Run("wait 4");
        Assert.True(Game.Active("LevelComplete"));
        Assert.True(Game.Get<DoorLight>("DoorLight").on);
        Game.NoErrors();
    }
}
