/*
 * Drives the example's scene through the same calls the console loop makes, then checks coins,
 * panel labels, targets, health and positions after Engine.Run. The field initializer builds a new
 * World for each test, and World.Build first resets the engine's lists and the static checkClick.
 * Build selects a shop item, clicks a node and returns the Turret built there.
 */
using UnityEngine;
using Xunit;

// One class: the tests run one at a time, each from the example's scene built anew.
public class GameTests
{
    readonly World w = World.Build();

    void Click(int node) => w.nodes[node].gameObject.SendMessage("OnMouseDown");

    Turret Build(int shopItem, int node)
    {
        w.shop._SelectTurret(shopItem);
        Click(node);
        return w.nodes[node].turret.GetComponent<Turret>();
    }

    (string, string, string) Labels() => (w.panel.NameTurret.text, w.panel.CoinUpdage.text, w.panel.CoinSell.text);

    [Fact]
    public void TurretTargetsNearestEnemyOfItsKindInRange()
    {
        // Distances from turret bases at height 0.5 are about 5.0 from the gun to the ground enemy
        // (range 6) and 3.9 from the laser to the air enemy (range 8). The ice turret at x 12 sees
        // the nearer enemy at 9.3 units, beyond its range of 7.
        Turret gun = Build(0, 0), laser = Build(1, 1), ice = Build(2, 2);
        Engine.Run(0.1f);
        Assert.Equal(w.enemies[0].transform, gun.target);
        Assert.Equal(w.enemies[1].transform, laser.target);
        Assert.Null(ice.target);

        // The ground enemy is now 3.0 from the ice turret and 12.4 from the gun.
        w.enemies[0].transform.position = new Vector3(12f, 0f, 3f);
        Engine.Run(0.5f);
        Assert.Null(gun.target);
        Assert.Equal(w.enemies[0].transform, ice.target);

        w.enemies[1].transform.position = new Vector3(12f, 2f, 0f);
        Engine.Run(0.5f);
        // At 1.5 units the air enemy is nearer the ice turret than the ground one at 3.0, so the
        // ice turret switches to it.
        Assert.Equal(w.enemies[1].transform, ice.target);
    }

    [Fact]
    public void TurretTurnsTowardTargetAboutY()
    {
        Turret laser = Build(1, 1);
        w.enemies[1].heart = 1000f;
        Engine.Run(2f);
        // The enemy lies at -3 along x from the laser, which gives a yaw of atan2(-3, 0) = -90,
        // read as 270.
        Assert.Equal(270f, laser.PartRotation.rotation.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void BulletTurretFiresOnCooldownAndKills()
    {
        Build(0, 0);
        // Upgrades straight to level 1, bypassing the panel. The asserts show 15 per hit: 30, then
        // 15, then destroyed.
        w.nodes[0]._UpdageTurret();
        Turret gun = w.nodes[0].turret.GetComponent<Turret>();
        Engine.Run(0.4f);
        Assert.Equal(30f, w.enemies[0].heart);
        Engine.Run(0.6f);
        Assert.Equal(15f, w.enemies[0].heart);
        Engine.Run(0.6f);
        Assert.True(w.enemies[0] == null);
        Assert.True(gun.target == null);
    }

    [Fact]
    public void LaserDamagesPerSecondAndGoesOffWithoutTarget()
    {
        Turret laser = Build(1, 1);
        Engine.Run(1f);
        // 20 per second for 1 s takes 30 down to 10.
        Assert.Equal(10f, w.enemies[1].heart, 0.1f);
        Assert.True(laser.line.gameObject.activeSelf);
        Engine.Run(0.6f);
        // The last 10 health lasts 0.5 s at 20 per second, after which the line is hidden.
        Assert.False(laser.line.gameObject.activeSelf);
    }

    [Fact]
    public void IceSlowsAndDamagesThenSpeedComesBack()
    {
        Turret ice = Build(2, 1);
        ENEMY air = w.enemies[1];
        ice.speedSlow = 2f;
        Engine.Run(0.04f);
        Assert.Equal(0f, air.speed);
        Engine.Run(1.5f);
        Assert.Equal(0f, air.speed);
        Assert.True(air.heart < 30f);
        // Out of the ice turret's range, the speed returns to the 3 that Start saved.
        air.transform.position = new Vector3(3f, 3f, 30f);
        Engine.Run(1f);
        Assert.Equal(3f, air.speed);
    }

    [Fact]
    public void EmptyNodeBuildsShopChoiceOnlyWhenCoinCovers()
    {
        Turret gun = Build(0, 0);
        // 400 - 100, and the turret stands at node (0,0,0) plus posTurret.
        Assert.Equal(300, w.buildManager.coin);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), gun.transform.position);

        // 100 coins are less than the laser's 150, so nothing is built and nothing is paid.
        w.buildManager.coin = 100;
        w.shop._SelectTurret(1);
        Click(1);
        Assert.Null(w.nodes[1].turret);
        Assert.Equal(100, w.buildManager.coin);
    }

    [Fact]
    public void ClickOnBuiltNodeOpensPanel()
    {
        Build(0, 0);
        Click(0);
        Assert.False(BuildManager.checkClick);
        // Before the first upgrade the cost label reads 50 without $, and the sell label is half
        // of 100.
        Assert.Equal(("Gun", "50", "50$"), Labels());
    }

    [Fact]
    public void UpgradePaysReplacesTurretUntilMax()
    {
        Turret first = Build(0, 0);
        Click(0);
        w.panel._PressUpdageButton();
        // 300 - 50. The next cost is 100, and the sell label is 150 / 2.
        Assert.Equal(250, w.buildManager.coin);
        Assert.True(first == null);
        Assert.Equal(1, w.nodes[0].turret.GetComponent<Turret>().lvTurret);
        Assert.Equal(("Gun", "100$", "75$"), Labels());

        // 99 is below the 100 needed, so nothing changes.
        w.buildManager.coin = 99;
        w.panel._PressUpdageButton();
        Assert.Equal(("Gun", "100$", "75$"), Labels());

        w.buildManager.coin = 150;
        w.panel._PressUpdageButton();
        // 150 - 100 leaves 50 coins, level 2 is the last, and 250 / 2 gives 125. The press after
        // that changes nothing.
        Assert.Equal(("Gun", "MaxUpdate", "125$"), Labels());
        w.panel._PressUpdageButton();
        Assert.Equal(50, w.buildManager.coin);
        Assert.Equal(2, w.nodes[0].turret.GetComponent<Turret>().lvTurret);
    }

    [Fact]
    public void SellGivesHalfBackAndEmptiesNode()
    {
        Build(0, 0);
        Click(0);
        w.panel._PressUpdageButton();
        w.panel._PressSellButton();
        // 250 coins left, plus half of the 150 spent.
        Assert.Equal(250 + 75, w.buildManager.coin);
        Assert.True(w.nodes[0].turret == null);
        Assert.True(BuildManager.checkClick);
    }

    [Fact]
    public void PanelSlidesInAndShopHidesThenReverse()
    {
        Build(0, 0);
        Click(0);
        Engine.Run(0.2f);
        // At 200 units per second, 0.2 s moves the panel from -100 to -60.
        Assert.Equal(-60f, w.panel.transform.position.y, 0.01f);
        Assert.False(w.shop.gameObject.activeSelf);

        w.panel._PressSellButton();
        Engine.Run(0.1f);
        // After a sale the panel goes back down: 0.1 s takes it from -60 to -80.
        Assert.Equal(-80f, w.panel.transform.position.y, 0.01f);
        Assert.True(w.shop.gameObject.activeSelf);
    }
}
