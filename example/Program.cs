// The host's part, as the engine and the scene files would play it: builds the scenes "menu" and
// "PlayGame" (art and sounds are blank placeholders), then turns typed commands into button taps,
// key presses and frames, and prints the state after each.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Each name becomes an AudioClip carrying nothing but that name in Audio, and
    /// AudioControl.OpenSound finds clips by name alone, so a name missing here plays nothing.
    /// </summary>
    static readonly string[] Sounds = { "bg", "button", "PlayAttack", "playhit", "attack1", "die", "chem", "bansung", "skillplay", "skillplay2" };

    public static void Main()
    {
        Start();
        Console.WriteLine(State());
        string line;
        // Reading stops at end of input or at a line that is "quit" once trimmed, so " quit " ends
        // the session too; the state is printed once before the first command so the loaded menu
        // shows.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // RemoveEmptyEntries drops the gaps left by repeated spaces; a blank or space-only
            // line leaves no words and is skipped without any output.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // ElementAtOrDefault yields null when only a command word was typed, which no command
            // in Do accepts, so "click" alone prints the unknown-command line.
            Console.WriteLine(Do(words[0], words.ElementAtOrDefault(1)) ? State() : "unknown command: " + line);
        }
    }

    /// <summary>Registers the scenes and loads the menu.</summary>
    public static void Start()
    {
        // Fighter puts its prefabs on layer 8 and Enemy on layer 9, matching these names, and the
        // names are set before any scene is built.
        LayerMask.names[8] = "Player";
        LayerMask.names[9] = "enemy";
        LayerMask.names[10] = "nothing";
        // Both builders must be registered before Load, which looks its builder up by scene name.
        Engine.Register("menu", Menu);
        Engine.Register("PlayGame", PlayGame);
        Engine.Load("menu");
        // This first frame runs the Start methods of the menu's scripts, such as AudioControl
        // starting "bg", before the first state is printed.
        Engine.Step();
    }

    /// <summary>click NAME, press KEY, release KEY, tap KEY, wait SECONDS; false when unknown.</summary>
    public static bool Do(string command, string argument)
    {
        // "Space" and "Z" are parsed as they stand and any other word gets "Arrow" appended, so
        // "Left" becomes LeftArrow, while "LeftArrow" or a missing argument parses as no key.
        bool isKey = Enum.TryParse(argument == "Space" || argument == "Z" ? argument : argument + "Arrow", out KeyCode key);
        // The invariant culture makes "0.5" read the same on every locale; text that is not a
        // number leaves seconds at 0, which the wait case rejects.
        float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds);
        switch (command)
        {
            case "click" when argument != null:
                // The message goes to the first active object holding a MenuStartControl or a
                // GameManagerControl, and First throws if a scene has neither; every script on
                // that object with a method of that name receives it.
                Object.FindObjectsOfType<MonoBehaviour>().First(m => m is MenuStartControl || m is GameManagerControl).gameObject.SendMessage(argument);
                // The frame that follows lets a scene change asked for through
                // Application.LoadLevel take effect, since that only applies at the end of a step.
                Engine.Step();
                return true;
            case "press" when isKey:
                Input.Press(key);
                Engine.Step();
                return true;
            case "release" when isKey:
                Input.Release(key);
                Engine.Step();
                return true;
            case "tap" when isKey:
                // Each half steps its own frame, so scripts see GetKeyDown in the first and
                // GetKeyUp in the second; release runs only when press succeeded.
                return Do("press", argument) && Do("release", argument);
            case "wait" when seconds > 0:
                // Run rounds to whole frames at sixty per second: "wait 0.5" is 30 frames, while a
                // wait under half a frame, such as 0.005, runs none yet still counts as done.
                Engine.Run(seconds);
                return true;
        }
        return false;
    }

    public static string State()
    {
        if (Engine.scene == "menu")
        {
            // Takes the first active MenuStartControl; indexing throws if the menu has none.
            MenuStartControl menu = Object.FindObjectsOfType<MenuStartControl>()[0];
            return $"menu | plSlnv {menu.plSlnv.activeSelf} | ShowAds {menu.ShowAds.activeSelf} | sound {menu._sound.spriteName} | unlock1 {PlayerPrefs.GetInt("unlock1")}";
        }
        GameManagerControl game = Object.FindObjectsOfType<GameManagerControl>()[0];
        // Only the first active PlayerControl is reported, and until one exists the line reads "no
        // fighter yet"; the format "0.#" keeps at most one decimal, so 19.5 stays 19.5 and 20.0
        // prints as 20.
        string fighter = Object.FindObjectsOfType<PlayerControl>().Select(p =>
            $"{p.GetType().Name} hp {p._hp:0.#}/{p.hp} mana {p._mana:0.#}/{p.mana} {p._stt} at {At(p)}").FirstOrDefault() ?? "no fighter yet";
        // All active enemies are joined with "; ", and with none the list is empty.
        string enemies = string.Join("; ", Object.FindObjectsOfType<EnemyControl>().Select(e =>
            $"{e.GetType().Name} hp {e._hp:0.#}/{e.hp} {e.stt} at {At(e)}"));
        return $"PlayGame map {GameManagerControl.mapIndex} | {fighter} | bars {game._hp._var.fillAmount:0.##} {game._mana._var.fillAmount:0.##}"
            + $" | GO {game.GO.activeSelf} Win {game.Win.activeSelf} ButtonNextl {game.ButtonNextl.activeSelf} | time {Time.timeScale}\n  enemies: {enemies}";
    }

    /// <summary>
    /// Adding 0.0 turns a negative zero left by rounding into plus zero, so an x of -0.001 prints
    /// as 0.0 rather than -0.0; an x of 1.234 prints as 1.23.
    /// </summary>
    static string At(Component c) => $"({Math.Round(c.transform.position.x, 2) + 0.0:0.0#}, {Math.Round(c.transform.position.y, 2) + 0.0:0.0#})";

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        // The parent is set before localPosition so the given x and y end up relative to the
        // parent rather than to the world.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        // An inactive object and its children stay out of FindObjectsOfType and out of Start and
        // Update until something shows it.
        made.SetActive(active);
        return made;
    }

    static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
    {
        GameObject prefab = Make(name);
        prefab.tag = tag;
        prefab.layer = layer;
        // As a prefab the object is never active in the scene, so its scripts do not run; it
        // serves only as a template that Instantiate or the pool copies.
        prefab.MakePrefab();
        return prefab;
    }

    static Camera MainCamera()
    {
        GameObject made = Make("Main Camera");
        made.tag = "MainCamera";
        made.transform.position = new Vector3(0, 0, -10);
        Camera camera = made.AddComponent<Camera>();
        camera.orthographicSize = 3;
        return camera;
    }

    static void Audio()
    {
        AudioControl audio = Make("AudioControl").AddComponent<AudioControl>();
        // Both sources sit on the AudioControl's own object: music takes the looping "bg" clip,
        // and effect plays every other clip one shot at a time.
        audio.music = audio.gameObject.AddComponent<AudioSource>();
        audio.effect = audio.gameObject.AddComponent<AudioSource>();
        audio.clips = Sounds.Select(sound => new AudioClip { name = sound }).ToArray();
    }

    static void Menu()
    {
        MainCamera();
        Audio();
        // Scripts added while a scene is being built are not woken until the builder returns, so
        // fields set after AddComponent, like these, are in place before Awake and Start run.
        MenuStartControl menu = Make("MenuStart").AddComponent<MenuStartControl>();
        menu._sound = Make("Sound").AddComponent<UISprite>();
        // plSlnv and ShowAds start hidden; State reports whether the menu script has shown them.
        menu.plSlnv = Make("plSlnv", active: false);
        menu.ShowAds = Make("ShowAds", active: false);
    }

    static void PlayGame()
    {
        MainCamera().gameObject.AddComponent<ShakeCameraControl>();
        // The UI camera sits at x 100, apart from the play area around the origin.
        Camera ui = Make("CamUI", 100).AddComponent<Camera>();
        ui.orthographicSize = 1;
        GameObject ground = Make("ground", 0, -1);
        ground.tag = "ground";
        // A 40-wide, 1-high collider centred at y -1 forms the floor.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
        Audio();

        SpawnPool pool = Make("game").AddComponent<SpawnPool>();
        // The pool registers itself under poolName in Awake, which runs only after this builder
        // returns, so setting the name here still files it as "game".
        pool.poolName = "game";
        GameObject hit = Effect<AutoDespawn>("EffHit", 0.2f, "Despawn");
        // Unscaled time keeps this clip and its Despawn event going even when Time.timeScale is
        // lowered or set to 0.
        Effect<CallEffSkillDeSpawn>("CallSkillEf", 0.6f, "Despawn").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        Effect<EndSkillControl>("EffSkill", 0.3f, "DeSpawn");
        GameObject hpE = Prefab("hpE");
        hpE.AddComponent<hpEControl>()._nar = hpE.AddComponent<UISprite>();
        GameObject bullet = Prefab("bulletEnemy");
        bullet.AddComponent<SpriteRenderer>();
        BoxCollider2D box = bullet.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.3f, 0.3f);
        BulletEnemyControl shot = bullet.AddComponent<BulletEnemyControl>();
        shot._rig = bullet.AddComponent<Rigidbody2D>();
        // Zero gravity scale keeps the enemy bullet from falling.
        shot._rig.gravityScale = 0;
        // Only the prefabs listed here, plus the three effects that Effect adds, can be spawned
        // from the pool by name.
        pool.prefabs.AddRange(new[] { hpE, bullet });

        GameManagerControl game = Make("GameManager").AddComponent<GameManagerControl>();
        // Enemy2 and Enemy5 are the ones with a "CallBullet" event, and each gets a PointAttack
        // child 0.5 to its right.
        GameObject enemy2 = Enemy<Enemy2Control>("Enemy2", hit, 3, 1.5f, ("attack", "CallBullet"));
        GameObject enemy5 = Enemy<Enemy5Control>("Enemy5", hit, 5, 0, ("attack1", "CheckAttack"), ("attack2", "CallBullet"));
        enemy2.GetComponent<Enemy2Control>().PointAttack = Make("PointAttack", 0.5f, 0, enemy2).transform;
        enemy5.GetComponent<Enemy5Control>().PointAttack = Make("PointAttack", 0.5f, 0, enemy5).transform;
        game.Enemy = new[]
        {
            Enemy<Enemy1Control>("Enemy1", hit, 3, 1.5f, ("attack", "CheckAttack")), enemy2,
            Enemy<Enemy3Control>("Enemy3", hit, 4, 2, ("attack", "CheckAttack")), Enemy<Enemy4Control>("Enemy4", hit, 5, 2, ("attack", "CheckAttack")), enemy5,
        };
        // GokuMini's skill1 clip fires CheckDamgeSkill1 at 0.2 s and OutAttack at 0.5 s, and its
        // Pos2Skill1 child sits 8.5 to its right.
        GameObject mini = Fighter<GokuMiniControl>("GokuMini", ("CheckDamgeSkill1", 0.2f), ("OutAttack", 0.5f));
        mini.GetComponent<GokuMiniControl>().Pos2Skill1 = Make("Pos2Skill1", 8.5f, 0, mini).transform;
        // GokuSilver gets no skill events, so its skill1 clip loops instead of ending.
        game.Player = new[] { mini, Fighter<GokuSilverControl>("GokuSilver") };
        game.LimitIndex = 3;
        game.GO = Make("GO", active: false);
        game.Win = Make("Win", active: false);
        // ButtonNextl is a child of Win, so it is active in the scene only while Win is shown,
        // though its own activeSelf stays true.
        game.ButtonNextl = Make("ButtonNextl", 0, 0, game.Win);
        game._hp = Bar("hpbar");
        game._mana = Bar("manabar");
        game.CamUI = ui;
        game.ava = Make("ava").AddComponent<UISprite>();

        // The local function adds each effect to the pool captured above; its one animation event,
        // named by end, fires at the clip's last moment, e.g. "Despawn" at 0.2 s for EffHit.
        GameObject Effect<T>(string name, float length, string end) where T : MonoBehaviour
        {
            GameObject effect = Prefab(name);
            effect.AddComponent<T>();
            effect.AddComponent<Animator>().AddClip(name, length, false, (length, end));
            pool.prefabs.Add(effect);
            return effect;
        }
    }

    static ChangeValueBar Bar(string name)
    {
        ChangeValueBar bar = Make(name).AddComponent<ChangeValueBar>();
        // State prints this sprite's fillAmount as the bar's value.
        bar._var = bar.gameObject.AddComponent<UISprite>();
        return bar;
    }

    static GameObject Fighter<T>(string name, params (string function, float time)[] skill) where T : PlayerControl
    {
        // Fighters are tagged "Player" on layer 8, the layer named "Player" in Start.
        GameObject fighter = Prefab(name, "Player", 8);
        fighter.AddComponent<BoxCollider2D>();
        T control = fighter.AddComponent<T>();
        control._rig = fighter.AddComponent<Rigidbody2D>();
        control._ani = fighter.AddComponent<Animator>();
        control.hp = 20;
        control.mana = 3;
        control.speed = 3;
        control.Skill1Pos = Make("Skill1Pos", 0.5f, 0, fighter).transform;
        Animator clips = control._ani;
        // The first clip added, "idle", is the one the Animator starts when the object becomes
        // active.
        clips.AddClip("idle", 1, true);
        clips.AddClip("run", 0.6f, true);
        clips.AddClip("jump", 0.5f, false);
        // The combo's last clip lets no further press through, so it ends at attack3.
        for (int i = 1; i <= 2; i++)
            clips.AddClip("attack" + i, 0.35f, false, (0.15f, "CheckAttack"), (0.2f, "ChangIsAttack"), (0.35f, "OutAttack"));
        clips.AddClip("attack3", 0.35f, false, (0.15f, "CheckAttack"), (0.35f, "OutAttack"));
        clips.AddClip("hit", 0.3f, false, (0.3f, "OutHit"));
        // skill1 loops only for a fighter given no events; the (function, time) pairs are swapped
        // into the (time, function) order AddClip takes.
        clips.AddClip("skill1", 0.5f, skill.Length == 0, skill.Select(e => (e.time, e.function)).ToArray());
        return fighter;
    }

    static GameObject Enemy<T>(string name, GameObject hit, float hp, float speed, params (string clip, string function)[] attacks) where T : EnemyControl
    {
        // Enemies are tagged "enemy" on layer 9.
        GameObject enemy = Prefab(name, "enemy", 9);
        enemy.AddComponent<BoxCollider2D>();
        T control = enemy.AddComponent<T>();
        control._rig = enemy.AddComponent<Rigidbody2D>();
        control._ani = enemy.AddComponent<Animator>();
        control.hp = hp;
        control.dame = 1;
        control.speedMove = speed;
        control.Effhit = hit;
        control._posHp = Make("posHp", 0, 0.8f, enemy).transform;
        Animator clips = control._ani;
        clips.AddClip("idle", 1, true);
        clips.AddClip("run", 0.6f, true);
        clips.AddClip("jump", 0.5f, false);
        foreach ((string clip, string function) in attacks)
            clips.AddClip(clip, 0.5f, false, (0.25f, function), (0.5f, "OutAttack"));
        clips.AddClip("hit", 0.3f, false, (0.3f, "OutHit"));
        // hitfinal loops, so it keeps playing until another clip is chosen.
        clips.AddClip("hitfinal", 1, true);
        // die ends with DestroyThis at 0.5 s.
        clips.AddClip("die", 0.5f, false, (0.5f, "DestroyThis"));
        return enemy;
    }
}
