/*
 * Each test starts from a fresh menu or level through Play, which reseeds Random with 7 and loads
 * scene 0. It then moves simulated time forward with Engine.Run or Engine.Frame and checks what
 * the scene's scripts have done by then. Play.Touch makes a contact by making a body
 * non-kinematic, dropping it at a point and stepping 0.05 s. Counts come from FindObjectsOfType,
 * which in the stub skips inactive objects, so an empty result also holds for objects that were
 * only deactivated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each of the game's jobs, through the scenes as the example builds them.
public class JobTests
{
    [Fact]
    public void PickingALevelCoversTheScreenLoadsAndBuildsIt()
    {
        Play.Menu();
        Play.Click("Level 2");
        Engine.Run(0.3f);
        var cover = LoadingScreen.instance.image.rectTransform;
        Assert.True(cover.sizeDelta.x > 2000);
        Engine.Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(3, Play.All<Paddle>().Length);
        Assert.Equal(5, Play.All<Bumper>().Length);
        Assert.Equal(2, Play.All<Ball>().Length);
        // The last argument is a precision of one decimal place, so the cover only has to round to
        // zero width once the level is built.
        Assert.Equal(0, cover.sizeDelta.x, 1);
    }

    [Fact]
    public void ArrowsTurnEveryPaddleWithTheDragSound()
    {
        var drag = Play.Level(2).GetComponent<AudioSource>();
        var paddles = Play.All<Paddle>();
        var before = paddles.Select(p => p.transform.rotation.eulerAngles.z).ToArray();
        Engine.Press(KeyCode.LeftArrow);
        Engine.Run(0.05f);
        // Turning left for 0.05 s adds 9 degrees to every paddle, or 180 degrees per second. The
        // expected angles are not wrapped at 360, which works for paddles that start at 0, 120 and
        // 240.
        Assert.Equal(before.Select(z => z + 9), paddles.Select(p => p.transform.rotation.eulerAngles.z), (a, b) => System.Math.Abs(a - b) < 0.01);
        Assert.True(drag.isPlaying);
        Assert.Equal(1f, drag.pitch);
        // Both held: the last pressed wins.
        Engine.Press(KeyCode.RightArrow);
        Engine.Frame();
        // With both arrows held, the right one, pressed last, drives the turn: paddle 0 goes from
        // 9 back to 6 degrees in one frame, and the drag sound drops to pitch 0.7.
        Assert.Equal(0.7f, drag.pitch);
        Assert.Equal(before[0] + 6, paddles[0].transform.rotation.eulerAngles.z, 2);
        Engine.Release(KeyCode.LeftArrow);
        Engine.Release(KeyCode.RightArrow);
        Engine.Frame();
        Assert.False(drag.isPlaying);
    }

    [Fact]
    public void IdlePaddlesFireBulletsWhoseBlastKillsInvadersAndThatGoBackToThePool()
    {
        Play.Level(2);
        // Beside the first paddle's line of fire, near the wall where its bullet explodes.
        var prefab = Play.Field<Invader>(Play.All<InvaderSpawner>()[0], "invaderPrefab");
        // Play.Field reads the spawner's non-public invaderPrefab field by reflection, so renaming
        // that field breaks this test only at run time.
        var invader = Object.Instantiate(prefab, new Vector3(0.3f, 4.2f, 0), Quaternion.identity);
        Engine.Run(2.7f);
        Assert.Empty(Play.All<Bullet>());
        Engine.Run(0.3f);
        // Between 2.7 s and 3 s of idling, each of the three paddles fires one bullet.
        Assert.Equal(3, Play.All<Bullet>().Length);
        Engine.Run(1);
        Assert.Empty(Play.All<Bullet>());
        Assert.DoesNotContain(invader, Play.All<Invader>());
    }

    [Fact]
    public void BallsFadeInTurnPhysicalAndComeBackAfterDyingOnTheCore()
    {
        Play.Level(1);
        var ball = Play.All<Ball>().Single();
        var body = ball.GetComponent<Rigidbody2D>();
        var sprite = ball.GetComponentInChildren<SpriteRenderer>();
        Assert.True(body.isKinematic && sprite.color.a < 1);
        Engine.Run(1.5f);
        Assert.False(body.isKinematic);
        Assert.Equal(1, sprite.color.a);
        // (0.2, 0) is the point these tests use to hit the core; the ball is gone at once, and a
        // replacement must appear within 2.1 s.
        Play.Touch(ball, 0.2f, 0);
        Assert.Empty(Play.All<Ball>());
        Engine.Run(2.1f);
        Assert.Single(Play.All<Ball>());
    }

    [Fact]
    public void BumpersTurnAtTheirSpeedAndFlashAndScoreWhenABallHitsThem()
    {
        var game = Play.Level(2);
        var bumper = Play.All<Bumper>()[0];
        var turned = bumper.transform.rotation.eulerAngles.z;
        Engine.Run(1);
        turned = bumper.transform.rotation.eulerAngles.z - turned;
        // The Euler angle difference is taken without wrapping, so the 49 to 51 degree range holds
        // only while the turn does not cross 360. At this bumper's speed of 1, as RuleTests
        // checks, the turn is about 50 degrees per second.
        Assert.InRange(turned, 49, 51);
        var body = bumper.transform.GetChild(0);
        int points = game.points;
        Play.Touch(Play.All<Ball>()[0], body.position.x + 0.35f, body.position.y);
        Assert.Equal(points + 1, game.points);
        Assert.Equal(Color.yellow, body.GetComponent<SpriteRenderer>().color);
        Engine.Run(0.5f);
        Assert.Equal(Color.green, body.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void InvadersDiveDrillFallAndScoreWhenABallKillsThem()
    {
        var game = Play.Level(1);
        var ball = Play.All<Ball>()[0];
        // An inactive ball drops out of the stub's FindObjectsOfType lists and so out of its
        // physics, which keeps it from meeting the invader while it dives.
        ball.gameObject.SetActive(false);
        Engine.Run(1.5f);
        var invader = Play.All<Invader>().Single();
        Assert.Equal(5.5f, invader.transform.position.magnitude, 2);
        Engine.Run(2);
        Assert.InRange(invader.transform.position.magnitude, 4.5f, 4.66f);
        Engine.Run(5);
        Assert.False(invader.GetComponent<Rigidbody2D>().isKinematic);
        ball.gameObject.SetActive(true);
        Play.Touch(ball, invader.transform.position.x + 0.3f, invader.transform.position.y);
        Assert.Empty(Play.All<Invader>());
        Assert.Equal("SCORE: 10", game.pointText.text);
    }

    [Fact]
    public void CoreHitsCostLivesUntilGameOverThenTheMenu()
    {
        var game = Play.Level(1);
        var lifeBar = Play.All<LifeBar>()[0].transform;
        for (int hit = 1; hit <= 3; hit++)
        {
            Play.Touch(Play.All<Ball>()[0], 0.2f, 0);
            Assert.Equal(3 - hit, game.hp);
            // Enumerating the life bar's transform walks its children, and activeSelf counts icons
            // switched off one by one: after hit 2, hp is 1 and one icon is still on.
            Assert.Equal(3 - hit, lifeBar.Cast<Transform>().Count(icon => icon.gameObject.activeSelf));
            Engine.Run(2.1f);
        }
        Assert.Equal("GAME\nOVER", game.centerText.text);
        Assert.Empty(Play.All<Ball>());
        Assert.Empty(Play.All<Core>());
        Engine.Run(4.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheCountdownDrainsCuesAndCompletesTheLevelAfterFortySeconds()
    {
        var game = Play.Level(1);
        // A high hp keeps stray core hits from ending the round before the countdown does.
        game.hp = 1000;
        var countDown = Play.All<CountDownMode>()[0];
        var source = countDown.GetComponent<AudioSource>();
        Assert.Equal("Start", source.clip.name);
        Engine.Run(3);
        Assert.Equal("Go", source.clip.name);
        Engine.Run(20);
        // About halfway through the forty seconds, the bar reads near 0.5, with 0.05 of slack
        // either way.
        Assert.InRange(countDown.GetComponentInChildren<Image>().fillAmount, 0.45f, 0.55f);
        Engine.Run(20.5f);
        Assert.Equal("LEVEL\nCOMPLETE\n\n\n\n", game.centerText.text);
        Assert.Empty(Play.All<Paddle>());
        Assert.Empty(Play.All<Bumper>());
        Engine.Run(6.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BackReturnsToTheMenuThroughTheLoadingScreen()
    {
        Play.Level(2);
        Play.Click("Back");
        Engine.Run(0.2f);
        Assert.True(LoadingScreen.instance.image.rectTransform.sizeDelta.x > 1000);
        Engine.Run(0.3f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MusicLoopsATrackFromTheBgmResources()
    {
        Play.Menu();
        var source = Play.All<BgmPlayer>()[0].GetComponent<AudioSource>();
        Assert.True(source.isPlaying && source.loop);
        Assert.Same(Resources.Load<AudioClip>("BGM/" + source.clip.name), source.clip);
    }

    [Fact]
    public void SoundEffectsDropAClipWhenTenAreBusyAndNeverCutAShot()
    {
        Play.Level(1);
        var sfx = Play.All<SfxPlayer>()[0].gameObject;
        var sources = Play.All<AudioSource>().Where(s => s.gameObject == sfx).ToArray();
        AudioClip bump = AudioClip.Create("Bump", 4410, 1, 44100, false), shot = AudioClip.Create("Shot", 4410, 1, 44100, false);
        for (int i = 0; i < 10; i++)
            SfxPlayer.PlayClip(bump);
        SfxPlayer.PlayClip(shot);
        // Ten bumps keep ten sources busy, and the shot asked for next plays on none of them.
        Assert.Equal(10, sources.Count(s => s.clip == bump && s.isPlaying));
        Assert.DoesNotContain(sources, s => s.clip == shot);
        SfxPlayer.PlayShootSourceClip(bump);
        SfxPlayer.PlayShootSourceClip(shot);
        // The shoot source is busy with the bump, so the shot asked for next is not started and
        // the bump is not cut.
        Assert.DoesNotContain(sources, s => s.clip == shot);
        // Each test clip is 4410 samples at 44100 Hz, so 0.1 s long. After 0.15 s all of them have
        // ended, and both shot requests play.
        Engine.Run(0.15f);
        SfxPlayer.PlayClip(shot);
        SfxPlayer.PlayShootSourceClip(shot);
        Assert.Equal(2, sources.Count(s => s.clip == shot && s.isPlaying));
    }

    [Fact]
    public void ShakeReturnsTheCameraPooledEffectsComeBackAndFpsShowsTheRate()
    {
        Play.Level(1);
        var camera = Camera.main.transform;
        var home = camera.position;
        CameraController.Shake(0.1f, 0.5f);
        Engine.Frame();
        Assert.NotEqual(home, camera.position);
        Engine.Run(0.2f);
        Assert.Equal(home, camera.position);
        var taken = Enumerable.Range(0, 5).Select(i =>
        {
            var particle = ParticleManager.Get_BallDeathParticle();
            particle.gameObject.SetActive(true);
            particle.Play();
            return particle;
        }).ToList();
        // Five particles are handed out and kept playing, after which the pool has none to give.
        Assert.Null(ParticleManager.Get_BallDeathParticle());
        Engine.Run(1.1f);
        Assert.Same(taken[0], ParticleManager.Get_BallDeathParticle());
        Assert.Equal("60", Play.All<FpsText>()[0].GetComponent<TMPro.TextMeshProUGUI>().text);
    }
}
