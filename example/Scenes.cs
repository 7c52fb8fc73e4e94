// The host's part, standing in for the Unity editor's scenes and prefabs: builds in code what they would hold,
// with the fields that the scripts read. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Instance fields, public or private, so Add can set a script's private serialized fields by
    /// name.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Prefab templates built once in Setup and shared by every scene built later: Level puts
    /// paddle, bumper and ball into each Level, and Game hands invader, bullet and the three
    /// effects to its scripts.
    /// </summary>
    static Paddle paddle;
    static Bumper bumper;
    static Ball ball;
    static Invader invader;
    static Bullet bullet;
    static ParticleSystem ballDeath, invaderDeath, bulletExplosion;

    /// <summary>
    /// Level reads each row by position and unboxes with exact types, so float columns must be
    /// written as floats (0f, not 0) or the cast throws InvalidCastException. A ring is a float[]
    /// only because it holds a float literal such as 2.5f; a ring of whole numbers would be an
    /// int[] and fail Cast&lt;float[]&gt;. Row one gives one paddle scaled 1.5 wide, one ball and a
    /// ring of two bumpers 2.5 out, which LevelLoader sets at 90° and 90 + 180 = 270°.
    /// </summary>
    static readonly object[][] levels =
    {
        // paddles, paddle size, shoot cooldown, balls, invader interval min and max,
        // then per bumper ring: count, speed, angle offset, distance.
        new object[] { 1, 1.5f, 0f, 1, 8f, 12f, new[] { 2, 0, 90, 2.5f } },
        new object[] { 3, 1.2f, 1.5f, 2, 5f, 8f, new[] { 3, 1, 0, 2.5f }, new[] { 2, -2, 45, 3.5f } },
    };

    // Before any scene: the prefabs and resources are assets, never awoken or simulated.
    public static void Setup()
    {
        bullet = Add<Bullet>(Body(Make("Bullet", tag: "Bullet"), 0.05f, false, 0), "speed", 6f);
        Add<SpriteRenderer>(bullet.gameObject);
        ballDeath = Effect("Ball Death");
        invaderDeath = Effect("Invader Death");
        bulletExplosion = Effect("Bullet Explosion");

        // Radius 0 leaves the kinematic root with no collider of its own; the three Paddle-tagged
        // parts below collide instead.
        var root = Body(Make("Paddle"), 0, true);
        var body = Make("Body", root.transform, 0, 1, "Paddle");
        Add<SpriteRenderer>(body);
        // Three circles make up the paddle's width.
        for (int i = -1; i <= 1; i++)
            Add<CircleCollider2D>(Make("Part", body.transform, i * 0.4f, 0, "Paddle")).radius = 0.2f;
        var charger = Add<SpriteRenderer>(Make("Charger", root.transform));
        paddle = Add<Paddle>(root, "speed", 180f, "spritesRoot", body.transform, "bulletCharger", charger);

        // Body must stay the root's first child: LevelLoader moves GetChild(0) out to the ring's
        // distance, replacing the y of 2 set here.
        root = Body(Make("Bumper"), 0, true);
        body = Make("Body", root.transform, 0, 2);
        Add<SpriteRenderer>(body).color = Color.green;
        Add<CircleCollider2D>(body).radius = 0.3f;
        Add<ParticleSystem>(Make("Pop", body.transform));
        bumper = Add<Bumper>(root);

        // Balls get radius 0.2 and a gravity scale of 1; LevelLoader places them 4.3 from the
        // centre, so their edge reaches 4.5, the inner edge of the wall ring.
        root = Body(Make("Ball", tag: "Ball"), 0.2f, false);
        Add<SpriteRenderer>(Make("Sprite", root.transform)).transform.localScale = Vector3.one * 0.4f;
        ball = Add<Ball>(root, "hitParticle", Add<ParticleSystem>(Make("Hit", root.transform)));

        root = Body(Make("Invader", tag: "Invader"), 0.2f, false);
        Add<SpriteRenderer>(Make("Sprite", root.transform));
        Add<ParticleSystem>(Make("Drill", root.transform));
        Add<TrailRenderer>(Make("Trail", root.transform));
        invader = Add<Invader>(root);

        // Kept only as a resource, not built into a scene; the stub's Resources.Load<T> finds the
        // LoadingScreen component through this GameObject.
        root = Make("LoadingScreen");
        Add<LoadingScreen>(root, "image", Add<Image>(Make("Cover", root.transform)),
            "text", Add<TextMeshProUGUI>(Make("Loading", root.transform), "text", "LOADING"));
        Engine.AddResource("LoadingScreen", root);
        // Registered under BGM/Track 1 and BGM/Track 2; Music hands BgmPlayer the same two names.
        foreach (var track in new[] { "Track 1", "Track 2" })
            Engine.AddResource("BGM/" + track, Clip(track));

        // Program loads 0, the menu; a builder runs each time its scene loads, so every load
        // builds fresh objects.
        Engine.AddScene(0, Menu);
        Engine.AddScene(1, Game);
    }

    static void Menu()
    {
        // The MainCamera tag is what the stub's Camera.main searches for.
        Add<Camera>(Make("Main Camera", tag: "MainCamera"));
        Music();
        var title = Make("Title", null, 0, 3);
        Add<Fader>(title, "image", Add<Image>(title, "color", new Color(1, 1, 1, 0)), "to", 1f, "duration", 1f, "delay", 0.5f);
        for (int i = 0; i < levels.Length; i++)
        {
            // One button per row, named Level 1, Level 2 and so on, stacked down from y 0;
            // Program's click command finds them by these names.
            var button = Make("Level " + (i + 1), null, 0, -i);
            Add<Button>(button);
            Add<TextMeshProUGUI>(button, "text", button.name);
            Add<LevelButton>(button, "level", Level(levels[i]));
        }
    }

    /// <summary>
    /// Columns map by position as in the levels table; each ring becomes a BumperConfig sharing the
    /// one bumper prefab.
    /// </summary>
    static Level Level(object[] data)
    {
        return new Level
        {
            paddlePrefab = paddle, paddleCount = (int)data[0], paddleSize = (float)data[1], shootCooldown = (float)data[2],
            ballPrefab = ball, ballCount = (int)data[3], invaderMinInterval = (float)data[4], invaderMaxInterval = (float)data[5],
            bumperConfigs = data.Skip(6).Cast<float[]>().Select(ring => new BumperConfig
            {
                bumperPrefab = bumper, count = (int)ring[0], speed = ring[1], angleOffset = ring[2], distance = ring[3]
            }).ToList(),
        };
    }

    static void Game()
    {
        var camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        Add<CameraController>(camera);

        var controller = Make("GameController");
        var drag = Add<AudioSource>(controller, "clip", Clip("Drag"), "loop", true);
        // Wires the GameController's UI and effects by field name; the texts and particles are
        // children of the controller object.
        var game = Add<GameController>(controller, "dragSource", drag,
            "centerText", Add<TextMeshProUGUI>(Make("Center Text", controller.transform, 0, 1)),
            "pointText", Add<TextMeshProUGUI>(Make("Score", controller.transform, 0, 5), "text", "SCORE: 0"),
            "successParticle", Add<ParticleSystem>(Make("Success", controller.transform)),
            "failParticle", Add<ParticleSystem>(Make("Fail", controller.transform)));

        var core = Make("Core", tag: "Core");
        Add<CircleCollider2D>(core).radius = 0.5f;
        Add<SpriteRenderer>(Make("Sprite", core.transform));
        Add<ParticleSystem>(Make("Explosion", core.transform));
        Add<Core>(core);

        // Three Image children at x 0, 0.5 and 1 are the life icons; LifeBar.UpdateLifeBar shows
        // the first hp of them by child order.
        var lifeBar = Make("LifeBar", null, -3, 5);
        for (int i = 0; i < 3; i++)
            Add<Image>(Make("Life " + (i + 1), lifeBar.transform, i * 0.5f, 0));
        Add<LifeBar>(lifeBar);

        Add<LevelLoader>(Make("LevelLoader"));
        Add<InvaderSpawner>(Make("InvaderSpawner"), "invaderPrefab", invader);
        Add<ParticleManager>(Make("ParticleManager"), "ballDeathParticlePrefab", ballDeath,
            "invaderDeathParticlePrefab", invaderDeath, "bulletExplosionParticlePrefab", bulletExplosion, "bulletPrefab", bullet);
        Add<SfxPlayer>(Make("SfxPlayer"));

        var countDown = Make("CountDown", null, 3, 5);
        Add<AudioSource>(countDown);
        Add<Image>(Make("Fill", countDown.transform));
        Add<TextMeshProUGUI>(Make("Time Up", countDown.transform), "text", "TIME UP").gameObject.SetActive(false);
        Add<CountDownMode>(countDown);

        Music();
        var fps = Make("FPS", null, 4, 5);
        Add<TextMeshProUGUI>(fps);
        Add<FpsText>(fps);
        var back = Make("Back", null, -4, 5);
        // Unlike the other wiring, the back button is hooked up through onClick rather than a
        // field.
        Add<Button>(back).onClick.AddListener(game.OnClickBack);
        Add<TextMeshProUGUI>(back, "text", "BACK");

        // A closed ring of walls just outside radius 4.5 keeps balls and bullets in.
        for (int i = 0; i < 40; i++)
        {
            // Forty circles 9° apart on radius 5: neighbouring centres are about 0.78 apart, under
            // the 1.0 of two 0.5 radii, so they overlap with no gap, and their inner edge lies at
            // 5 - 0.5 = 4.5.
            float angle = i * MathF.PI / 20;
            Add<CircleCollider2D>(Make("Wall", null, 5 * MathF.Cos(angle), 5 * MathF.Sin(angle), "Wall")).radius = 0.5f;
        }
    }

    static void Music()
    {
        var music = Make("BGM");
        Add<AudioSource>(music);
        Add<BgmPlayer>(music, "clips", new[] { "Track 1", "Track 2" });
    }

    // Prints what the player would see: each active object that shows something.
    public static void Show()
    {
        Console.WriteLine(FormattableString.Invariant($"time {Time.time:0.00}, scene {SceneManager.GetActiveScene().buildIndex}"));
        foreach (var shown in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // Components other than text, image and sprite map to null and print nothing; an image
            // with no RectTransform shows size 0.
            var what = shown switch
            {
                TextMeshProUGUI text => FormattableString.Invariant($"\"{text.text.Replace('\n', ' ').Trim()}\", alpha {text.color.a:0.00}"),
                Image image => FormattableString.Invariant($"fill {image.fillAmount:0.00}, size {image.GetComponent<RectTransform>()?.sizeDelta.x ?? 0:0}, alpha {image.color.a:0.00}"),
                SpriteRenderer sprite => FormattableString.Invariant($"alpha {sprite.color.a:0.00}"),
                _ => null,
            };
            if (what != null)
                Console.WriteLine($"  {shown.name} {shown.transform.position} {what}");
        }
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    // A rigid body with a circle collider of that radius (none at 0).
    static GameObject Body(GameObject made, float radius, bool kinematic, float gravityScale = 1)
    {
        // gravityScale goes in through the field list; a radius of 0 adds no collider, as for the
        // paddle and bumper roots.
        var body = Add<Rigidbody2D>(made, "gravityScale", gravityScale);
        body.isKinematic = kinematic;
        if (radius > 0)
            Add<CircleCollider2D>(made).radius = radius;
        return made;
    }

    /// <summary>
    /// disableOnStop makes the stub particle system switch its object off once its duration has
    /// passed.
    /// </summary>
    static ParticleSystem Effect(string name) => Add<ParticleSystem>(Make(name), "disableOnStop", true);

    /// <summary>
    /// 11025 samples at 44100 Hz give a 0.25 s clip, the length the stub AudioSource counts as
    /// playing.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 11025, 1, 44100, false);

    // Adds the component, gives every clip field of a script a blank clip, then sets the named fields.
    static T Add<T>(GameObject target, params object[] fields) where T : Component, new()
    {
        // Only fields declared on T itself are filled, and only when T is a script; a
        // List<AudioClip> field gets two clips named Start and Go, any other clip field one clip
        // named after the field.
        var component = target.AddComponent<T>();
        foreach (var field in typeof(T).GetFields(Fields).Where(f => f.DeclaringType == typeof(T) && component is MonoBehaviour))
        {
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(component, Clip(field.Name));
            else if (field.FieldType == typeof(AudioClip[]))
                field.SetValue(component, new[] { Clip(field.Name) });
            else if (field.FieldType == typeof(List<AudioClip>))
                field.SetValue(component, new List<AudioClip> { Clip("Start"), Clip("Go") });
        }
        // Fields come in name, value pairs: a name that is not an instance field of T makes
        // GetField return null and SetValue throw, and a value of the wrong type throws
        // ArgumentException.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], Fields).SetValue(component, fields[i + 1]);
        return component;
    }
}
