/*
 * Runs the game headlessly through scripted text commands and checks the results through scene
 * objects, components, PlayerPrefs, Time.timeScale and Engine.Objects. Each test starts a fresh
 * game in its constructor and feeds Game.Run lines such as "click X", "type X", "slide X value"
 * and "frames N" with held inputs or mouse clicks. The game state these checks read is static, so
 * the assembly attribute makes the tests run one at a time.
 */
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as example/ does and types its commands.
public class JobTests
{
    /// <summary>
    /// Left-click screen points: the higher click (y 500) fires the line facing +z, and the lower
    /// click (y 100) fires the line facing -z, as RuleTests checks.
    /// </summary>
    const string FireUp = "Mouse0=400,500", FireDown = "Mouse0=400,100";
    /// <summary>
    /// Right-click screen points that pick an enemy button; after the static pick, Selection_Name
    /// reads malyGrubasButtonStatic and the enemy stands at (4, 0, 12).
    /// </summary>
    const string SpawnWalker = "Mouse1=240,470", SpawnStatic = "Mouse1=480,526";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from a restarted game.
    /// </summary>
    public JobTests() => Game.Start();

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Game.Run(line);
    }

    /// <summary>
    /// The extra frame lets the playground scene run one update before a test reads it.
    /// </summary>
    static void Play() => Run("click PlayButton", "frames 1");
    /// <summary>
    /// Unity's GameObject.Find returns null when no active object has the name, which the death and
    /// removal checks use through Enemy().
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// eulerAngles.y lies in [0, 360), so a turn of -45 degrees reads as 315.
    /// </summary>
    static float Yaw(string name) => Find(name).transform.eulerAngles.y;
    static float Slider(string name) => Find(name).GetComponent<Slider>().value;
    static bool Bool(string name, string parameter) => Find(name).GetComponent<Animator>().GetBool(parameter);
    /// <summary>
    /// Internal so RuleTests can reuse it; it searches Engine.Objects by the clone name that Unity
    /// gives instantiated bullets.
    /// </summary>
    internal static GameObject[] Bullets() => Engine.Objects.Where(o => o.name == "Bullet(Clone)").ToArray();
    static GameObject Enemy() => Find("malyBozo(Clone)");

    [Fact]
    public void NamedPlayerIsGreetedOnThePlayground()
    {
        Run("type Ana");
        Play();
        Assert.Equal("Ana", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal("I'M CALLED Ana", Find("PlayerNameText").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void PlayLoadsThePlaygroundAndQuitEndsTheGame()
    {
        Play();
        Run("frames 5 Horizontal=1");
        // Horizontal=1 held for five frames must have moved the team to positive x.
        Assert.Equal("SampleScene", Engine.scene);
        Assert.True(At("Team").x > 0);
        // Restarts the game so QuitButton is clicked from a fresh start rather than from the
        // playground.
        Game.Start();
        Run("click QuitButton");
        Assert.True(Game.quit);
    }

    [Fact]
    public void GlobeKeepsTurning()
    {
        Run("frames 10");
        float first = Yaw("Globe");
        Run("frames 10");
        Assert.True(first > 0 && Yaw("Globe") > first);
    }

    [Fact]
    public void TeamMovesWithInputStopsWithoutAndStaysInTheTrench()
    {
        Play();
        // 25 frames of Horizontal=1 bring the team to about x = 3, and the two idle frames show
        // that it stops without input.
        Run("frames 25 Horizontal=1", "frames 2");
        var stopped = At("Team");
        Assert.InRange(stopped.x, 2.9f, 3.1f);
        Assert.Equal(0, stopped.z, 3);
        // Once the team is in the trench, held movement input must leave its position exactly
        // unchanged.
        Run("frames 1 InTrench", "frames 25 Horizontal=1 Vertical=-1");
        Assert.Equal(stopped, At("Team"));
    }

    [Fact]
    public void TeamTurnsByFortyFiveDegrees()
    {
        Play();
        Run("frames 30 RotateRight");
        Assert.Equal(45, Yaw("Team"), 2);
        // 45 - 45 - 45 = -45, which the yaw reads as 315.
        Run("frames 30 RotateLeft", "frames 30 RotateLeft");
        Assert.Equal(315, Yaw("Team"), 2);
    }

    [Fact]
    public void TrenchStrengthensBulletsShowsShieldAndZoomsOut()
    {
        Play();
        // InTrench toggles: the first press gives strength 20, a visible shield and lens size 20;
        // the second press restores 10, a hidden shield and 14.
        Run("frames 30 InTrench");
        Assert.Equal(20, Slider("BulletStrengthSlider"));
        Assert.True(Find("TrenchShield").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(20, Find("MainCineMachine").GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize);
        Run("frames 30 InTrench");
        Assert.Equal(10, Slider("BulletStrengthSlider"));
        Assert.False(Find("TrenchShield").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(14, Find("MainCineMachine").GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize);
    }

    [Fact]
    public void PlayersFaceTheirWayAndAnimate()
    {
        Play();
        // Holding both axes turns Player1 to 45 degrees and Player3 to 225, 180 degrees away.
        Run("frames 50 Horizontal=1 Vertical=1");
        Assert.True(Bool("Player1", "_playerWalkingForwards"));
        Assert.Equal(45, Yaw("Player1"), 0);
        Assert.Equal(225, Yaw("Player3"), 0);
        // The upper click stops Player1's walk animation and makes it fire, while Player3 on the
        // other side does not fire.
        Run($"frames 1 {FireUp}");
        Assert.False(Bool("Player1", "_playerWalkingForwards"));
        Assert.True(Bool("Player1", "_playerFiring"));
        Assert.False(Bool("Player3", "_playerFiring"));
    }

    [Fact]
    public void FrontLineShootsBulletsOfTheSliderStrengthThatLiveFiveSeconds()
    {
        Play();
        // After 13 frames the two front players have each fired one bullet at the slider strength
        // of 25.
        Run("slide BulletStrengthSlider 25", $"frames 13 {FireUp}");
        var bullets = Bullets();
        Assert.Equal(2, bullets.Length);
        Assert.All(bullets, b => Assert.Equal(25, b.GetComponent<BulletBehaviour>()._bulletStrength));
        Assert.All(bullets, b => Assert.Equal(Vector3.forward, b.GetComponent<BulletBehaviour>()._BulletDirection));
        // After 35 frames in all there are 6 bullets, three volleys of two; 260 more frames remove
        // every bullet.
        Run($"frames 22 {FireUp}");
        Assert.Equal(6, Bullets().Length);
        Run("frames 260");
        Assert.Empty(Bullets());
    }

    [Fact]
    public void AutoAimTurnsTowardAnEnemyInTheFanAndTheSliderWidensIt()
    {
        Play();
        // With the default fan only Player2 turns toward the static enemy; raising AutoAimSlider
        // to 0.2 lets Player1 turn as well.
        Run($"frames 1 {SpawnStatic}", $"frames 13 {FireUp}");
        Assert.InRange(Yaw("Player2"), 5, 15);
        Assert.Equal(0, Yaw("Player1"), 1);
        Run("slide AutoAimSlider 0.2", $"frames 13 {FireUp}");
        Assert.InRange(Yaw("Player1"), 15, 30);
    }

    [Fact]
    public void TeammateInTheLineOfFireDucksForASecondAndTheBulletHittingItVanishes()
    {
        Play();
        // This click puts Player2 in Player1's line of fire, so Player2's body shrinks to 0.3 in
        // height and returns to 1 after 60 frames.
        Run("frames 30 Mouse0=800,301");
        Assert.Equal(0.3f, Find("Player2Body").transform.localScale.y);
        Assert.Equal(2, Bullets().Length); // Player1's hit Player2: only Player2's fly on
        Run("frames 60");
        Assert.Equal(1, Find("Player2Body").transform.localScale.y);
    }

    [Fact]
    public void ShotEnemyLosesHealthItsBarFadesAndItDies()
    {
        Play();
        Run($"frames 1 {SpawnStatic}", $"frames 30 {FireUp}");
        var enemy = Enemy().GetComponent<HealthPoints>();
        var bar = Enemy().transform.Find("Plane").GetComponent<MeshRenderer>().material;
        Assert.InRange(enemy._HealthPoints, 1, 29);
        // The bar shows health as a fraction of 30, so 15 HP would read 0.5.
        Assert.Equal(enemy._HealthPoints / 30, bar.GetFloat("_HPPercentage"));
        Run("frames 150");
        // After 150 frames without hits the bar is partly faded, neither fully shown nor hidden.
        Assert.InRange(bar.GetFloat("_VisibilityPercentage"), 0.01f, 0.99f);
        Run($"frames 50 {FireUp}");
        // Once health is gone, the animator flags hpEmpty and the NavMeshAgent stops; 160 frames
        // later the enemy object is gone.
        Assert.True(enemy._HealthPoints <= 0);
        Assert.True(Enemy().GetComponent<Animator>().GetBool("hpEmpty"));
        Assert.False(Enemy().GetComponent<NavMeshAgent>().enabled);
        Run("frames 160");
        Assert.Null(Enemy());
    }

    [Fact]
    public void WalkingEnemyWalksToTheTeam()
    {
        Play();
        Run($"frames 1 {SpawnWalker}", "frames 1");
        float start = Vector3.Distance(At("malyBozo(Clone)"), At("Team"));
        Run("frames 10");
        // The walker closes 0.7 units in 10 frames, about 0.07 per frame.
        Assert.Equal(start - 0.7f, Vector3.Distance(At("malyBozo(Clone)"), At("Team")), 2);
    }

    [Fact]
    public void EnemyReachingTheTeamIsRemovedAndCostsTenHP()
    {
        Play();
        Run($"frames 1 {SpawnWalker}", "frames 150");
        var teamHP = Find("TeamHPBar").GetComponent<Team_HP>();
        Assert.Null(Enemy());
        // One enemy reaching the team leaves 40 HP, and the bar reads 40 / 50 = 0.8.
        Assert.Equal(40, teamHP._HP);
        Assert.Equal(0.8f, Find("TeamHPBar").GetComponent<MeshRenderer>().material.GetFloat("_HPPercentage"));
        // Setting MaxHPSlider to 80 raises the maximum and refills current HP to 80.
        Run("slide MaxHPSlider 80");
        Assert.Equal(80, teamHP._hpMax);
        Assert.Equal(80, teamHP._HP);
    }

    [Fact]
    public void RightClickSelectsAndSpawnsAStaticEnemyThatStandsStill()
    {
        Play();
        Run($"frames 1 {SpawnStatic}", "frames 50");
        Assert.Equal("Selected Object: malyGrubasButtonStatic", Find("Selection_Name").GetComponent<Text>().text);
        Assert.Equal(new Vector3(4, 0, 12), At("malyBozo(Clone)"));
        Assert.False(Enemy().GetComponent<ZombieWalk>().enabled);
    }

    [Fact]
    public void PauseStopsBulletsAndWalkersUntilClickedAgain()
    {
        Play();
        // Pausing after a bullet is in flight freezes that bullet and the walker, even while 20
        // more frames run with the fire click held.
        Run($"frames 1 {SpawnWalker}", $"frames 13 {FireUp}", "click PauseButton");
        var walker = At("malyBozo(Clone)");
        var bullet = Bullets()[0].transform;
        var flying = bullet.position;
        Run($"frames 20 {FireUp}");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(walker, At("malyBozo(Clone)"));
        Assert.Equal(flying, bullet.position);
        // A second click restores timeScale 1, and two frames are enough for both objects to move
        // again.
        Run("click PauseButton", "frames 2");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(walker, At("malyBozo(Clone)"));
        Assert.NotEqual(flying, bullet.position);
    }

    [Fact]
    public void PlayerBetweenCameraAndTeamIsLowered()
    {
        Play();
        // At the start Player3 is lowered to y = -3.5; moving forward raises it to 0, and moving
        // back lowers Player1 instead.
        Assert.Equal(-3.5f, At("Player3").y);
        Run("frames 30 Vertical=1");
        Assert.Equal(0, At("Player3").y);
        Run("frames 60 Vertical=-1");
        Assert.Equal(-3.5f, At("Player1").y);
    }
}

public class RuleTests
{
    public RuleTests() => Game.Start();

    static GameObject[] Bullets() => JobTests.Bullets();

    [Fact]
    public void EachLineFiresOnlyItsWay()
    {
        Game.Run("click PlayButton");
        // The lower click fires only the -z line: one bullet behind z = -1.5.
        Game.Run("frames 13 Mouse0=400,100");
        var bullet = Assert.Single(Bullets());
        Assert.True(bullet.transform.position.z < -1.5f);
        Game.Run("frames 13 Mouse0=400,500");
        Assert.Equal(3, Bullets().Length);
        Assert.Equal(2, Bullets().Count(b => b.transform.position.z > 1.5f));
    }

    [Fact]
    public void RightClickOnNothingChangesNothing()
    {
        Game.Run("click PlayButton");
        // A right click at a corner that hits no button leaves the selection text empty and spawns
        // no enemy.
        Game.Run("frames 1 Mouse1=0,0");
        Assert.Equal("", GameObject.Find("Selection_Name").GetComponent<Text>().text);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "malyBozo(Clone)");
    }
}
