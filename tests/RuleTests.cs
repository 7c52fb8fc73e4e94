/*
 * Each test sets up a case through Play and checks one rule that the job tests rely on: placement
 * from level data, invulnerability after a core hit, shot timing, failure, fading and child
 * lookup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void LevelLoaderPlacesPaddlesAndBumpersFromTheLevelData()
    {
        Play.Level(2);
        var paddles = Play.All<Paddle>();
        // Angles are rounded before comparing, and All<Paddle> keeps creation order, so the
        // paddles must face 0, 120 and 240 degrees in that order.
        Assert.Equal(new[] { 0f, 120f, 240f }, paddles.Select(p => System.MathF.Round(p.transform.rotation.eulerAngles.z)));
        Assert.All(paddles, p => Assert.True(p.shootCooldown == 1.5f && p.transform.localScale.x == 1.2f));
        var bumpers = Play.All<Bumper>();
        Assert.Equal(new[] { 2.5f, 2.5f, 2.5f, 3.5f, 3.5f }, bumpers.Select(b => System.MathF.Round(b.transform.GetChild(0).position.magnitude, 2)));
        Assert.Equal(new[] { 1f, 1f, 1f, -2f, -2f }, bumpers.Select(b => b.speed));
    }

    [Fact]
    public void InvadersDoNoHarmWhileTheCoreIsInvulnerableButBallsDo()
    {
        var game = Play.Level(1);
        Play.Touch(Play.All<Ball>()[0], 0.2f, 0);
        var invader = Object.Instantiate(Play.Field<Invader>(Play.All<InvaderSpawner>()[0], "invaderPrefab"));
        Play.Touch(invader, 0.2f, 0);
        // The invader touches the core while it is still invulnerable from the ball's hit, so hp
        // stays at 2, yet the invader is still destroyed.
        Assert.Equal(2, game.hp);
        Assert.DoesNotContain(invader, Play.All<Invader>());
        Engine.Run(2.1f);
        Play.Touch(Play.All<Ball>()[0], 0.2f, 0);
        Assert.Equal(1, game.hp);
    }

    [Fact]
    public void TurningRestartsTheShotWaitAndACooldownOfZeroNeverShoots()
    {
        Play.Level(1);
        Engine.Run(6);
        Assert.Empty(Play.All<Bullet>());
        Play.Level(2);
        Engine.Run(2.5f);
        Engine.Press(KeyCode.LeftArrow);
        Engine.Frame();
        Engine.Release(KeyCode.LeftArrow);
        Engine.Run(0.4f);
        // Idling 2.5 s and then turning restarts the 1.5 s wait, so 0.4 s later nothing has fired;
        // by 1.6 s after the turn, each of the three paddles has.
        Assert.Empty(Play.All<Bullet>());
        Engine.Run(1.2f);
        Assert.Equal(3, Play.All<Bullet>().Length);
    }

    [Fact]
    public void AFailedRoundStopsTheCountdownAndBringsNoNewBall()
    {
        var game = Play.Level(1);
        game.hp = 1000;
        Engine.Run(41);
        game.SpawnBall();
        game.FailGame();
        Engine.Run(3);
        Assert.Equal("GAME\nOVER", game.centerText.text);
        Assert.Empty(Play.All<Ball>());
    }

    [Fact]
    public void TheFaderWaitsForItsDelayThenFades()
    {
        Play.Menu();
        var title = Play.All<Fader>()[0].image;
        Engine.Run(0.4f);
        Assert.Equal(0, title.color.a);
        Engine.Run(1.2f);
        Assert.Equal(1, title.color.a);
    }

    [Fact]
    public void FindDeepChildTakesTheShallowestMatchOrNull()
    {
        Play.Menu();
        var root = new GameObject("Root").transform;
        var branch = new GameObject("Branch").transform;
        var deep = new GameObject("Leaf").transform;
        var shallow = new GameObject("Leaf").transform;
        branch.SetParent(root);
        deep.SetParent(branch);
        shallow.SetParent(root);
        // The branch was attached first, so a depth-first search would reach the deep Leaf before
        // the shallow one; the root's own name also counts as a match.
        Assert.Same(shallow, root.FindDeepChild("Leaf"));
        Assert.Same(root, root.FindDeepChild("Root"));
        Assert.Null(root.FindDeepChild("None"));
    }
}
