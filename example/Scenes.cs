// The two scenes, built in code as they would be set up in the Unity editor.
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.builder points here; a scene name other than these two builds nothing and leaves the
    /// scene empty.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "TitleScreen") Title();
        else if (scene == "SampleScene") Sample();
    }

    static void Title()
    {
        var title = Make("TitleScreen").AddComponent<TitleScreen>();
        Make("PlayButton").AddComponent<Button>().onClick.AddListener(title.LoadPlayground);
        Make("QuitButton").AddComponent<Button>().onClick.AddListener(title.QuitGame);
        Make("NameField").AddComponent<TMP_InputField>().onEndEdit.AddListener(title.SavePlayerName);
        Make("Globe").AddComponent<GlobeRotate>();
    }

    static void Sample()
    {
        // Raised 20 units and tilted 45 degrees down; with orthographic size 15, its
        // ScreenPointToRay turns mouse positions into rays pointing down and forward into the
        // scene.
        var camera = Make("Main Camera", null, new Vector3(0, 20, -20));
        camera.transform.localRotation = Quaternion.Euler(45, 0, 0);
        camera.AddComponent<Camera>().orthographicSize = 15;
        Make("MainCineMachine").AddComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 14;

        var team = Make("Team");
        var movement = team.AddComponent<TeamMovement>();
        movement.cam = camera.transform;
        // The Rigidbody's velocity is what Physics.Step adds to the team's position on each
        // physics step.
        movement.teamRigid = team.AddComponent<Rigidbody>();
        var playerData = ScriptableObject.CreateInstance<PlayerData>();
        // BulletPrefab is an instance field that is not public, so reflection is the only way to
        // set it from here; all three players share this one PlayerData.
        typeof(PlayerData).GetField("BulletPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(playerData, Bullet());
        var players = new[]
        {
            Player(team, "Player1", new Vector3(-1.5f, 0, 1.5f), false, playerData),
            Player(team, "Player2", new Vector3(1.5f, 0, 1.5f), false, playerData),
            Player(team, "Player3", new Vector3(0, 0, -1.5f), true, playerData),
        };
        // A child of Team at local (0, 3, 0), so it moves with the team and sits three units above
        // it.
        var hpBar = Make("TeamHPBar", team.transform, new Vector3(0, 3, 0));
        hpBar.AddComponent<MeshRenderer>();
        var teamHP = hpBar.AddComponent<Team_HP>();

        // The shield's renderer starts off, which Show reports as "MeshRenderer off".
        Make("TrenchShield").AddComponent<MeshRenderer>().enabled = false;
        Make("Selection_Name").AddComponent<Text>();
        var playerName = Make("PlayerNameText");
        playerName.AddComponent<TextMeshProUGUI>();
        playerName.AddComponent<UI_MyName>();
        // Each Slider call sets the value before any listener is added, so these start values
        // reach no listener.
        Slider("BulletStrengthSlider", 10);
        var autoAim = Slider("AutoAimSlider", .07f);
        foreach (var player in players) autoAim.onValueChanged.AddListener(player.UIChangeAutoAim);
        Slider("MaxHPSlider", 50).onValueChanged.AddListener(teamHP.UIChangeMaxHP);
        var pause = Make("PauseButton");
        pause.AddComponent<Button>();
        pause.AddComponent<PauseButtonScript>();
        // The enemy is a prefab kept out of Engine's objects, so MouseScript gets a template that
        // is neither updated nor found.
        Make("Mouse").AddComponent<MouseScript>().malyBozo = Enemy();
        SpawnButton("malyGrubasButton", new Vector3(-8, 2, 10));
        SpawnButton("malyGrubasButtonStatic", new Vector3(4, 2, 14));
    }

    static PlayerShooting Player(GameObject team, string name, Vector3 at, bool backLine, PlayerData playerData)
    {
        var player = Make(name, team.transform, at);
        if (backLine) player.transform.localRotation = Quaternion.Euler(0, 180, 0);
        var control = player.AddComponent<PlayerControl>();
        control._backLinePlayer = backLine;
        control._turnSmoothTime = .1f;
        var shooting = player.AddComponent<PlayerShooting>();
        player.AddComponent<PlayerType>().MyPlayerType = playerData;
        player.AddComponent<Animator>();
        var occlusion = player.AddComponent<TeamViewOcclusion>();
        occlusion.myParentTransform = occlusion.myTransform = player.transform;
        // Body child on layer 7 at the player's centre, with a radius-1 sphere collider.
        var body = Make(name + "Body", player.transform, Vector3.zero, 7);
        body.AddComponent<Collider>().radius = 1;
        body.AddComponent<PlayerAnimation>();
        return shooting;
    }

    static GameObject Bullet()
    {
        var bullet = Make("Bullet");
        var collider = bullet.AddComponent<Collider>();
        // A trigger, so Physics.Step reports its overlaps with any collider through
        // OnTriggerEnter.
        collider.isTrigger = true;
        bullet.AddComponent<BulletBehaviour>();
        // Taken out of the scene so the template itself never moves or collides; only its copies
        // do.
        return Engine.Prefab(bullet);
    }

    static GameObject Enemy()
    {
        var enemy = Make("malyBozo", null, Vector3.zero, 9);
        enemy.AddComponent<Collider>().radius = 1.5f;
        // Max health 30, with a radius-1.5 sphere collider on layer 9.
        enemy.AddComponent<HealthPoints>()._MaxHealthPoints = 30;
        enemy.AddComponent<ZombieWalk>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        // Prefab also removes this Plane child, since it walks the hierarchy.
        Make("Plane", enemy.transform, new Vector3(0, 3, 0)).AddComponent<MeshRenderer>();
        return Engine.Prefab(enemy);
    }

    static void SpawnButton(string name, Vector3 at)
    {
        var button = Make(name, null, at);
        // Not a trigger, so its overlaps are reported only against a trigger such as a bullet.
        button.AddComponent<Collider>().radius = 1;
        button.AddComponent<Interaction>();
    }

    static Slider Slider(string name, float value)
    {
        var slider = Make(name).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 at = default, int layer = 0)
    {
        var made = new GameObject(name) { layer = layer };
        // Parent is set before localPosition so the position is relative to that parent; with no
        // parent it is a world position.
        made.transform.parent = parent;
        made.transform.localPosition = at;
        return made;
    }
}
