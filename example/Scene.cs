// The start's scene: the engine's part and no more. It builds the scene's objects in code (no scene
// files, blank art), sets their inspector fields, activates them, and runs the start's commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // Each level's obstacles, evenly round the gun from angle 0 (where the gun points in its play
    // pose): a number is a Positive obstacle's HP, "-" a Negative obstacle. Index 4 is a boss.
    public static readonly string[] Levels = { "1 1 1 1", "2 2 2 -", "2 2 2", "2 - 2 2", "6 -", "2 2 2 2" };
    /// <summary>
    /// Each gun's bulletCount, by index; only gun 0 starts unlocked, and the bullet box gets one
    /// slot for the largest count, 12.
    /// </summary>
    public static readonly int[] GunBullets = { 8, 10, 12 };

    /// <summary>
    /// Everything is built under inactive roots and switched on only after every field is set; one
    /// Engine.Step then runs the first frame.
    /// </summary>
    public static void Build(string prefsPath = "PlayerPrefs.txt")
    {
        Engine.Reset();
        // Setting the path loads the saved values from the file before any script's Start reads
        // them.
        PlayerPrefs.path = prefsPath;
        // Prefabs is never activated here, so the level, gun, bullet and smoke templates under it
        // stay inactive.
        Transform root = Inactive("Scene"), prefabs = Inactive("Prefabs");

        Camera camera = Add<Camera>("Main Camera", root);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CameraManager>();

        GameManager game = Add<GameManager>("GameManager", root);
        game.gameObject.AddComponent<AudioSource>();
        // Each spec is split on spaces, so "2 - 2 2" gives four obstacles for Level3; the levels
        // are named Level0 to Level5.
        game.Levels = Levels.Select((spec, i) => Level("Level" + i, spec.Split(' '), prefabs)).ToArray();

        PlayerController player = Add<PlayerController>("Player", root);
        player.bulletPrefab = New("Bullet", prefabs);
        player.bulletPrefab.AddComponent<Rigidbody>();
        player.bulletPrefab.AddComponent<SphereCollider>().radius = 0.2f;
        player.bulletPrefab.AddComponent<Bullet>();
        New("Effect", player.bulletPrefab.transform).SetActive(false);
        player.smokeEffect = New("Smoke", prefabs);

        GunManager guns = Add<GunManager>("GunManager", root);
        guns.gunPrice = 10;
        // Gun0 to Gun2 get 8, 10 and 12 bullets, and only Gun0 is unlocked.
        guns.guns = GunBullets.Select((count, i) => Gun("Gun" + i, count, i == 0, prefabs)).ToArray();

        UIManager ui = Add<UIManager>("Canvas", root);
        // Each public Text field of UIManager gets a new object with a Text, and each Transform
        // field gets an empty object, both named after the field and first placed under the
        // Canvas; fields of any other type stay unset.
        foreach (FieldInfo f in typeof(UIManager).GetFields())
        {
            if (f.FieldType == typeof(Text))
            {
                f.SetValue(ui, Add<Text>(f.Name, ui.transform));
            }
            else if (f.FieldType == typeof(Transform))
            {
                f.SetValue(ui, New(f.Name, ui.transform).transform);
            }
        }
        // These are then moved under their panels, so hiding a panel such as gamePanel also hides
        // the boxes inside it.
        Into(ui.gamePanel, ui.StageBox, ui.BossBox, ui.bulletBox);
        Into(ui.StageBox, ui.StageCount, ui.stageCountText.transform);
        Into(ui.BossBox, ui.BossHpCount);
        Into(ui.GunBox, ui.GunContent, ui.ammoText.transform);
        Into(ui.GunRandomBox, ui.GunRandomImgs);
        Into(ui.GetRewardPanel, ui.timeText.transform);
        // For example, bulletBox gets slots bulletBox0 to bulletBox11, each with a Fill child that
        // Filled counts.
        Slots(ui.bulletBox, "Fill", GunBullets.Max());
        Slots(ui.StageCount, "Fill", 5);
        Slots(ui.BossHpCount, "Fill", 10);
        Slots(ui.GunContent, "Mask", guns.guns.Length);
        Slots(ui.GunRandomImgs, "Image", guns.guns.Length);
        New("BtnUse", ui.GunRandomBox).SetActive(false);
        New("Fireworks", ui.GunRandomBox).SetActive(false);
        // These start hidden; every other panel, such as menuPanel, stays shown.
        foreach (Transform hidden in new[] { ui.gamePanel, ui.gameOverBox, ui.GunBox, ui.GunRandomBox, ui.GetRewardPanel })
        {
            hidden.gameObject.SetActive(false);
        }

        GraphicsManager graphics = Add<GraphicsManager>("GraphicsManager", root);
        // ChangeBgColor cycles through these three colours.
        graphics.bgColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.5f, 0.2f, 0.3f), new Color(0.2f, 0.5f, 0.3f) };
        graphics.blackImage = Add<Image>("BlackImage", ui.transform);
        // The overlay starts fully transparent, so it covers nothing until ChangeBlackImage raises
        // its alpha.
        graphics.blackImage.color = new Color(0, 0, 0, 0);

        LightningManager lightning = Add<LightningManager>("LightningManager", root);
        lightning.upLightning = New("UpLightning", lightning.transform);
        lightning.downLightning = New("DownLightning", lightning.transform);
        lightning.upLightning.SetActive(false);
        lightning.downLightning.SetActive(false);

        ShareAndRate share = Add<ShareAndRate>("ShareAndRate", root);
        share.defultTxtEnglish = "Come and play this shooter!";
        share.defultTxtJapanese = "このシューティングゲームで遊ぼう！";
        share.defultTxtChinese = "来玩这个射击游戏！";
        share.ShareUrl = "https://share.example.com/post?text=";
        share.RateUrl = "https://store.example.com/app/rate";

        Add<ADS>("ADS", root);
        Add<GDTAdsMgr>("GDTAdsMgr", root);
        GameObject menus = New("FacebookMenus", root);
        menus.AddComponent<AccessTokenMenu>();
        menus.AddComponent<AppEvents>();
        menus.AddComponent<AppLinks>();
        menus.AddComponent<Pay>();
        Add<RotateTween>("Sun", ui.menuPanel);
        Add<ScaleTween>("PlayButton", ui.playBox);

        // Activating root switches on everything under it except the Prefabs tree, which has its
        // own root.
        root.gameObject.SetActive(true);
        Engine.Step();
    }

    static GameObject New(string name, Transform parent)
    {
        var go = new GameObject(name);
        // With false, the child keeps its local transform, so a new object sits at its parent's
        // origin until a local position is set.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => New(name, parent).AddComponent<T>();

    static Transform Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>
    /// Reparents while keeping each child's local position, rotation and scale.
    /// </summary>
    static void Into(Transform parent, params Transform[] children)
    {
        foreach (Transform child in children)
        {
            child.SetParent(parent, false);
        }
    }

    // count slots in box, each holding one child named mark.
    static void Slots(Transform box, string mark, int count)
    {
        // For example, Slots(StageCount, "Fill", 5) makes StageCount0 to StageCount4, each holding
        // one Fill.
        for (int i = 0; i < count; i++)
        {
            New(mark, New(box.name + i, box).transform);
        }
    }

    /// <summary>
    /// Places each obstacle on its own Path, with the paths turned evenly round the level: "2 2 2"
    /// gives paths at 0, 120 and 240 degrees, each with an obstacle 4 units out along the path's x
    /// axis.
    /// </summary>
    static GameObject Level(string name, string[] obstacles, Transform prefabs)
    {
        Level level = Add<Level>(name, prefabs);
        level.paths = new Transform[obstacles.Length];
        for (int i = 0; i < obstacles.Length; i++)
        {
            level.paths[i] = New("Path" + i, level.transform).transform;
            level.paths[i].localRotation = Quaternion.Euler(0, 0, i * 360f / obstacles.Length);
            Obstacle obstacle = Add<Obstacle>("Obstacle", level.paths[i]);
            obstacle.transform.localPosition = new Vector3(4, 0, 0);
            obstacle.gameObject.AddComponent<SphereCollider>().radius = 1;
            obstacle.type = obstacles[i] == "-" ? ObstacleType.Negative : ObstacleType.Positive;
            // A Negative obstacle gets HP 1; any token other than "-" must be a whole number, or
            // int.Parse throws.
            obstacle.HP = obstacles[i] == "-" ? 1 : int.Parse(obstacles[i]);
        }
        return level.gameObject;
    }

    static GameObject Gun(string name, int bulletCount, bool unlocked, Transform prefabs)
    {
        Gun gun = Add<Gun>(name, prefabs);
        gun.gameObject.AddComponent<AudioSource>();
        gun.bulletCount = bulletCount;
        gun.isUnlock = unlocked;
        gun.BulletPos = New("BulletPos", gun.transform);
        // BulletPos sits 1 unit along the gun's own x axis.
        gun.BulletPos.transform.localPosition = new Vector3(1, 0, 0);
        gun.FireEffect = New("FireEffect", gun.transform);
        gun.FireEffect.SetActive(false);
        return gun.gameObject;
    }

    /// <summary>
    /// Runs one input line, then steps the engine: one frame for most commands, or seconds times 60
    /// for wait, so "wait 0.5" gives 30 frames.
    /// </summary>
    public static void Command(string line)
    {
        // Splits into at most two parts, so a typed text or click label may itself contain spaces.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        int frames = 1;
        switch (words[0])
        {
            case "tap":
                Input.Tap();
                break;
            case "wait":
                frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60);
                break;
            case "click":
                GUILayout.click = arg;
                break;
            case "type":
                GUILayout.typed = arg;
                break;
            default:
                Click(words[0].Split('.'), arg);
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        // A click that no GUILayout.Button took during the stepped frames is reported and dropped,
        // so it cannot fire on a later frame.
        if (GUILayout.click != null)
        {
            Console.WriteLine("No button \"" + GUILayout.click + "\" is shown");
            GUILayout.click = null;
        }
    }

    // A UI button's click: Component.Method, with an int argument if one is given.
    static void Click(string[] names, string arg)
    {
        Component target = Engine.Components.FirstOrDefault(c => c.GetType().Name == names[0]);
        // Anything but exactly one dot, or an unknown component or method, gives null here and is
        // reported as an unknown command.
        MethodInfo method = names.Length == 2 ? target?.GetType().GetMethod(names[1]) : null;
        if (method == null)
        {
            Console.WriteLine("Unknown command: " + string.Join(".", names));
            return;
        }
        try
        {
            method.Invoke(target, arg == null ? null : new object[] { int.Parse(arg) });
        }
        catch (Exception e)
        {
            // Exceptions thrown by the called method come wrapped by Invoke, so the inner one is
            // printed; an argument that int.Parse rejects is printed as it is.
            Console.WriteLine(e.InnerException ?? e);
        }
    }

    // UIManager's shown texts and panels, the filled bullet, stage and boss slots, and the gun's angle.
    public static string Status()
    {
        UIManager ui = Singleton<UIManager>.Instance;
        // Only texts that are shown and not empty are listed, as name=text.
        var texts = typeof(UIManager).GetFields().Select(f => f.GetValue(ui))
            .OfType<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.name + "=" + t.text);
        // Every UIManager Transform field that is active in the hierarchy is listed by name.
        var panels = typeof(UIManager).GetFields().Select(f => f.GetValue(ui))
            .OfType<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name);
        return "status: " + string.Join(" ", texts) + " | shown: " + string.Join(" ", panels)
            + " | bullets " + Filled(ui.bulletBox) + " stages " + Filled(ui.StageCount) + " boss " + Filled(ui.BossHpCount)
            + " | gun " + Math.Round(Singleton<PlayerController>.Instance.transform.eulerAngles.z) % 360 + "°";
    }

    // Filled of shown slots.
    static string Filled(Transform box)
    {
        // Slots that are hidden are left out of both counts: with 12 bullet slots of which 4 are
        // hidden, a full box shows "8/8".
        var shown = Enumerable.Range(0, box.childCount).Select(box.GetChild).Where(s => s.gameObject.activeSelf).ToList();
        return shown.Count(s => s.GetChild(0).gameObject.activeSelf) + "/" + shown.Count;
    }
}
