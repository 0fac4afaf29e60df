// The engine's part: builds in code what the scene would hold, runs the player loop and hands on
// the player's actions from standard input: shop I, click N, upgrade, sell, wait S (seconds).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds the scene before any input is read. Every action below works on these objects, and only
// wait makes time pass, so turrets fire and panels move only during a wait.
var world = World.Build();
string line;
// ReadLine gives null at the end of input, which ends the loop.
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces split as one, and a blank line is skipped without printing the state.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // Buttons can be pressed while their panel shows.
    bool shop = BuildManager.checkClick;
    // The index picks a shop item in World.Build's order: 0 gun, 1 laser, 2 ice. It only sets what
    // the next click on an empty node builds; the coins are paid at that click.
    if (words[0] == "shop" && shop) world.shop._SelectTurret(int.Parse(words[1]));
    else if (words[0] == "click") world.nodes[int.Parse(words[1])].gameObject.SendMessage("OnMouseDown");
    else if (words[0] == "upgrade" && !shop) world.panel._PressUpdageButton();
    else if (words[0] == "sell" && !shop) world.panel._PressSellButton();
    else if (words[0] == "wait") Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
    else Console.WriteLine("not now; actions: shop I, click N, upgrade, sell, wait S");
    // The state prints after every line, refused ones included.
    world.Show();
}

/// <summary>
/// Holds the scene's parts that the console loop, Show and the tests reach by field.
/// </summary>
public class World
{
    public BuildManager buildManager;
    public ShopManager shop;
    public Node[] nodes;
    public ENEMY[] enemies;
    public UpdateAndSell panel;

    public static World Build()
    {
        // Reset must come first, because every new GameObject joins the engine's list of all
        // objects; without it a second Build would leave the last scene's objects running.
        Engine.Reset();
        // checkClick is static, so Reset leaves it as the last scene left it; each world starts
        // with the shop shown.
        BuildManager.checkClick = true;
        var w = new World();
        w.buildManager = new GameObject("BuildManager").AddComponent<BuildManager>();
        w.buildManager.coin = 400;
        // Templates are made inactive so the player loop never runs their scripts; Node builds
        // active copies of them with Instantiate.
        var bullet = Prefab("Bullet").AddComponent<Bullet>();
        var iceEnemy = Prefab("IceEnemy").AddComponent<ParticleSystem>();
        // All three gun levels share this setup: the one bullet template and 5 extra bullet
        // damage.
        Action<Turret> gun = t => { t.bullet = bullet; t.DameUpdateBullet = 5f; };
        w.shop = new GameObject("Shop").AddComponent<ShopManager>();
        w.shop.buildManager = w.buildManager;
        // Each item gives a name, a price, an upgrade step and one prefab per level. The gun has
        // three levels, so two upgrades; the laser and ice have one level each and are at their
        // last level once built.
        w.shop.turrets = new[]
        {
            ShopItem("Gun", 100, 50, TurretPrefab(Turret.type.GROUND, 0, 6f, 1, gun), TurretPrefab(Turret.type.GROUND, 1, 7f, 1, gun), TurretPrefab(Turret.type.GROUND, 2, 8f, 2, gun)),
            ShopItem("Laser", 150, 80, TurretPrefab(Turret.type.AIR, 0, 8f, 1, t =>
            {
                t.useLaze = true;
                t.dameLazePerSecons = 20f;
                // Made as a child so that Instantiate copies the line with the turret, and the
                // copy's field points at its own line.
                t.line = Child(t.gameObject, "Line").AddComponent<LineRenderer>();
            })),
            ShopItem("Ice", 120, 60, TurretPrefab(Turret.type.BETWEN, 0, 7f, 1, t =>
            {
                t.useIceSlower = true;
                t.speedSlow = 0.05f;
                t.dameIcePerSecons = 5f;
                t.TimeIceSlowNotHit = 1f;
                t.IceEnemy = iceEnemy;
                t.IceTrial = Child(t.gameObject, "IceTrial").AddComponent<IceTrialControll>();
            })),
        };
        // Two targets of 30 health, one of each kind; they stay in place unless moved from
        // outside.
        w.enemies = new[] { Enemy("Ground", ENEMY.Type.GROUND, new Vector3(0f, 0f, 5f), 2f), Enemy("Air", ENEMY.Type.AIR, new Vector3(3f, 3f, 0f), 3f) };

        w.panel = new GameObject("Panel").AddComponent<UpdateAndSell>();
        // The panel starts at y -100, where Hide also stands; Display stays at the origin.
        w.panel.transform.position = new Vector3(0f, -100f, 0f);
        w.panel.NameTurret = new GameObject("NameTurret").AddComponent<Text>();
        w.panel.CoinUpdage = new GameObject("CoinUpdage").AddComponent<Text>();
        w.panel.CoinSell = new GameObject("CoinSell").AddComponent<Text>();
        var move = w.panel.gameObject.AddComponent<UpdateAndSellMove>();
        move.posObjectHide = new GameObject("Hide").AddComponent<RectTransform>();
        move.posObjectHide.position = w.panel.transform.position;
        move.posObjectDisplay = new GameObject("Display").AddComponent<RectTransform>();
        move.speedPanel = 200f;
        move.ShopUI = w.shop;

        // Three nodes at x 0, 6 and 12, sharing one build manager and one panel.
        w.nodes = new Node[3];
        for (int i = 0; i < w.nodes.Length; i++)
        {
            w.nodes[i] = new GameObject("Node " + i).AddComponent<Node>();
            w.nodes[i].transform.position = new Vector3(6f * i, 0f, 0f);
            w.nodes[i].buildManager = w.buildManager;
            w.nodes[i].updateAndSell = w.panel;
        }
        return w;
    }

    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static TurretToBuildPrint ShopItem(string name, int coin, int coinUpdate, params GameObject[] steps) =>
        new TurretToBuildPrint { nameTuret = name, coin = coin, coinUpdate = coinUpdate, prefabsUpdate = steps, posTurret = new Vector3(0f, 0.5f, 0f) };

    /// <summary>
    /// Builds an inactive turret template. The fire points are children of PartRotation, 0.3 apart
    /// along x, each with its own particle system. setup runs last to add the fields of that kind.
    /// </summary>
    static GameObject TurretPrefab(Turret.type kind, int lv, float range, int firePoints, Action<Turret> setup)
    {
        var go = Prefab(kind + " turret");
        go.AddComponent<AudioSource>();
        var t = go.AddComponent<Turret>();
        t._prefabs._type = kind;
        t.lvTurret = lv;
        t.rangerShootTurret = range;
        t.rotationSpeed = 5f;
        t.ShootSound = new AudioClip();
        t.PartRotation = Child(go, "PartRotation").transform;
        t.firePoint = new Transform[firePoints];
        t._particleSystem = new ParticleSystem[firePoints];
        for (int i = 0; i < firePoints; i++)
        {
            var point = Child(t.PartRotation.gameObject, "FirePoint");
            point.transform.localPosition = new Vector3(0.3f * i, 0f, 0.5f);
            t.firePoint[i] = point.transform;
            t._particleSystem[i] = point.AddComponent<ParticleSystem>();
        }
        setup(t);
        return go;
    }

    static ENEMY Enemy(string name, ENEMY.Type kind, Vector3 position, float speed)
    {
        var go = new GameObject(name) { tag = "Enemy" };
        go.transform.position = position;
        var e = go.AddComponent<ENEMY>();
        e.prefabsType._type = kind;
        e.heart = 30f;
        e.speed = speed;
        return e;
    }

    public void Show()
    {
        Console.WriteLine($"coin {buildManager.coin}, {(BuildManager.checkClick ? "shop" : "panel")} shown, panel: {panel.NameTurret.text} | {panel.CoinUpdage.text} | {panel.CoinSell.text}");
        foreach (var e in enemies)
            Console.WriteLine(e == null ? $"  {e.gameObject.name}: gone" : $"  {e.gameObject.name}: health {e.heart:0.0}, speed {e.speed:0.00}");
        foreach (var n in nodes.Where(n => n.turret != null))
        {
            var t = n.turret.GetComponent<Turret>();
            // aim is the y Euler angle of the rotating part, in degrees from 0 to 360.
            Console.WriteLine($"  {n.gameObject.name}: {n.turetUpdage.nameTuret} lv {t.lvTurret}, target {(t.target == null ? "none" : t.target.gameObject.name)}, aim {t.PartRotation.rotation.eulerAngles.y:0}");
        }
    }
}
