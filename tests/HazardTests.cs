using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Hazards and mechanics built into a loaded temple level, in the llama's way (it starts at x -2.5
/// and runs right once tapped).
/// </summary>
public class HazardTests
{
    static Character Llama { get { return Character._character; } }

    static GameObject Box(string name, float x, float y, float w, float h, bool trigger = true, bool active = true)
    {
        GameObject g = Scenery.Obj(name, new Vector3(x, y), null, active);
        BoxCollider2D b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return g;
    }

    static void Level(Action build)
    {
        Game.Boot("W1_L1");
        Host.Build(build);
    }

    [Fact]
    public void Job12_CannonShotKillsTheLlama()
    {
        Level(() =>
        {
            GameObject shot = Box("Bullet", 0, 0, 0.2f, 0.2f, true, false);
            shot.AddComponent<Rigidbody2D>().isKinematic = true;
            shot.AddComponent<Bullet>();
            GameObject cannon = Scenery.Obj("Cannon", new Vector3(2.5f, 0.2f));
            cannon.AddComponent<Animator>();
            Scenery.LevelPut<Cannon>(cannon, c => { c._bullets = new[] { shot }; c.forceX = -3; c.delay = 5; });
        });
        Game.Run("wait 1", "tap ToucInput", "wait 0.3");
        Assert.True(Game.Active("Bullet"));
        Assert.Equal("Cannon", Game.Get<Animator>("Cannon").currentState);
        Assert.False(Llama.finished);
        Game.Run("wait 0.5");
        Assert.True(Llama.finished);
        Assert.True(Game.Active("blood"));
        Game.Run("wait 1");
        Assert.Equal(1, Game.God.deaths);
        Game.NoErrors();
    }

    [Fact]
    public void LaserReachesTheNearestBlockerAndKills()
    {
        Level(() =>
        {
            GameObject laser = Box("Laser", -1.5f, 0.2f, 0, 0.1f);
            Scenery.LevelPut<Lasers>(laser, l =>
            {
                l._collider2D = laser.GetComponent<BoxCollider2D>();
                l.collidersObjects = LayerMask.GetMask("Wall");
            });
        });
        Game.Run("wait 0.1");
        Lasers beam = Game.Get<Lasers>("Laser");
        Assert.Equal(4.5f, beam._collider2D.size.x, 3);
        Assert.Equal(4.5f, beam.lightSprite.localScale.x, 3);
        Host.Build(() => Scenery.Solid("Block", new Vector3(0, 0.5f), new Vector2(0.2f, 1), "Wall"));
        Game.Run("wait 0.1");
        Assert.Equal(1.4f, beam._collider2D.size.x, 3);
        Assert.Equal(0.7f, beam._collider2D.offset.x, 3);
        Game.Run("wait 1", "tap ToucInput", "wait 0.5");
        Assert.True(Llama.finished);
    }

    [Fact]
    public void EnemyFlipsAtAWallAndDiesWhenSqueezed()
    {
        Func<string, float, Enemy_AI> enemy = (name, x) =>
        {
            GameObject g = Box(name, x, 2, 0.2f, 0.2f);
            g.AddComponent<Rigidbody2D>().isKinematic = true;
            // Facing right (dir 1) is the model turned 180° about Y, so its checker sits at -x.
            GameObject model = Scenery.Obj("_model", g);
            model.transform.localRotation = new Quaternion(0, 1, 0, 0);
            return Scenery.LevelPut<Enemy_AI>(g, e =>
            {
                e.vel = 2;
                e.dir = 1;
                e._model = model.transform;
                e.checkCollision = Scenery.Obj("checkCollision", new Vector3(-0.2f, 0), model).transform;
                e.whatIsWall = LayerMask.GetMask("Wall");
            });
        };
        Level(() =>
        {
            enemy("Walker", 2);
            enemy("Squeezed", 0);
            Scenery.Solid("GapRight", new Vector3(0.3f, 2), new Vector2(0.1f, 1), "Wall");
            Scenery.Solid("GapLeft", new Vector3(-0.2f, 2), new Vector2(0.1f, 1), "Wall");
        });
        Game.Run("wait 1");
        Enemy_AI walker = Game.Get<Enemy_AI>("Walker");
        Assert.Equal(-1, walker.dir);
        Assert.True(Game.Find("Walker").transform.position.x < 2);
        Assert.True(walker.checkCollision.position.x < walker.transform.position.x);
        Assert.False(walker.bloodFx.activeSelf);
        Assert.True(Game.Get<Enemy_AI>("Squeezed").bloodFx.activeSelf);
        Assert.False(Game.Get<BoxCollider2D>("Squeezed").enabled);
        Assert.False(Game.Get<Enemy_AI>("Squeezed")._model.gameObject.activeSelf);
    }

    [Fact]
    public void Job13_WebCatchesUntilTappedJumperBouncesVentLiftsTeleporterMoves()
    {
        Level(() =>
        {
            GameObject web = Box("Teia", -1.8f, 0.3f, 0.2f, 0.6f);
            web.AddComponent<Animator>();
            web.AddComponent<Teia>();
            GameObject jumper = Box("Jumper", -0.8f, 0.1f, 0.3f, 0.2f);
            Scenery.LevelPut<Jumper>(jumper, j => { j.jumpForce = 5; j.rearmTimer = 1; }, ("_models", 2));
            GameObject vent = Box("Vent", 0.3f, 1.5f, 0.6f, 3);
            Scenery.Add<Vent>(vent);
            GameObject a = Box("TeleA", 1.3f, 1, 0.2f, 2), b = Box("TeleB", -2.2f, 1, 0.2f, 0.4f);
            Scenery.LevelPut<Teleporte>(a, t => t.otherTele = b);
            Scenery.LevelPut<Teleporte>(b, t => t.otherTele = a);
        });
        Game.Run("wait 1", "tap ToucInput", "wait 1");
        Assert.Equal(Character.State.Teia, Llama._state);
        Assert.Equal("Teia", Game.Get<Animator>("Teia").currentState);
        float x = Llama.transform.position.x;
        Game.Run("wait 0.5");
        Assert.Equal(x, Llama.transform.position.x);
        Game.Run("tap ToucInput", "wait 0.6");
        Assert.Equal(Character.State.Moving, Llama._state);
        Assert.True(Llama.transform.position.y > 0.5f);
        Assert.False(Game.Get<BoxCollider2D>("Jumper").enabled);
        Game.Run("press ToucInput", "wait 0.4");
        Assert.True(Llama.vent);
        Assert.Equal(2, Llama._rigidbody.velocity.y, 3);
        Game.Run("release ToucInput", "wait 0.7");
        Assert.True(Llama.transform.position.x < -1.5f);
        Game.NoErrors();
    }

    [Fact]
    public void ButtonMovesItsBlockPlateAndSwitchMoveDoors()
    {
        Level(() =>
        {
            GameObject block = Scenery.Obj("Block", new Vector3(-1, 2));
            Transform target = Scenery.Obj("Target", new Vector3(-1, 3)).transform;
            WallBlockEngine engine = Scenery.LevelPut<WallBlockEngine>(block, e =>
            {
                e._transform = block.transform;
                e.targets = new[] { target };
                e.vel = 2;
                e.minDistToTarget = 0.05f;
            });
            Scenery.LevelPut<WallButton>(Box("WallButton", -1.8f, 0.1f, 0.2f, 0.2f), w => w._blocks = new[] { engine }, ("_models", 2));
            GameObject plate = Scenery.Obj("Plate", new Vector3(0, 2));
            Scenery.LevelPut<Door>(plate, d =>
            {
                d.door = Scenery.Obj("Door", new Vector3(0, 2)).transform;
                d.checkPoint = Scenery.Obj("checkPoint", new Vector3(0, 0.1f)).transform;
                d.collideWith = LayerMask.GetMask("Default");
                d.doorSize = 1;
                d.vertical = true;
            }, ("buttonModels", 2));
            GameObject light = Box("DoorLight", 0.5f, 0.3f, 0.2f, 0.6f);
            Scenery.LevelPut<DoorLight>(light, d =>
            {
                d.door = Scenery.Obj("LightDoor", new Vector3(1, 2)).transform;
                d.doorSize = 1;
                d.dir = 1;
            }, ("buttonModels", 2));
        });
        Game.Run("wait 1");
        Assert.Equal(0, Game.Find("LightDoor").transform.position.x, 2);
        Assert.Equal(2, Game.Find("Door").transform.position.y, 2);
        Game.Run("tap ToucInput", "wait 1.3");
        Assert.True(Game.Find("Block").transform.position.y > 2.5f);
        Assert.True(Game.Find("Door").transform.position.y < 1.5f);
        Game.Run("wait 1");
        Assert.Equal(3, Game.Find("Block").transform.position.y, 1);
        Assert.Equal(2, Game.Find("Door").transform.position.y, 1);
        Assert.True(Game.Get<DoorLight>("DoorLight").on);
        Assert.Equal(1, Game.Find("LightDoor").transform.position.x, 1);
        Game.NoErrors();
    }
}
