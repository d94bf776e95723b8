// The start: does the Unity host's part. It builds each scene the game loads by name from the
// game's own classes, sets the references a scene file would set (missing art is a blank
// placeholder) and leaves the rest to the game on the stand-in frame loop (UnityEngine.Host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each named scene from the game's classes. Every object it makes goes into built, which
/// Find searches; only top-level objects from Make go into roots, which Build wires and finally
/// switches on.
/// </summary>
public static class Scenes
{
    /// <summary>Components a class takes from its own object with GetComponent.</summary>
    static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>
    {
        { typeof(KTSlider), new[] { typeof(Slider) } },
        { typeof(KTPlayer), new[] { typeof(Rigidbody), typeof(CapsuleCollider) } },
        { typeof(Enemy), new[] { typeof(Rigidbody), typeof(BoxCollider) } },
        { typeof(FamilyMember), new[] { typeof(Rigidbody), typeof(CapsuleCollider) } },
        { typeof(Fireball), new[] { typeof(Rigidbody), typeof(BoxCollider) } },
        { typeof(KTCamera), new[] { typeof(Camera), typeof(CameraLookAt) } },
        { typeof(Menu), new[] { typeof(AudioSource) } },
        { typeof(MenuPlayer), new[] { typeof(Animation) } },
        { typeof(MenuEnemy), new[] { typeof(Animation) } },
        { typeof(Task), new[] { typeof(BoxCollider) } },
        { typeof(EnergyBar), new[] { typeof(EnergyBarToolkit.FilledRendererUGUI) } },
    };

    /// <summary>
    /// Both lists are cleared at the start of each Build, so Find never returns an object from an
    /// earlier scene. Find also skips objects that have since been destroyed.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>(), roots = new List<GameObject>();
    /// <summary>
    /// Length given to most array fields that Placeholder fills. Join relies on it when it indexes
    /// four family members, four clan bonfires and the first two generator enemies.
    /// </summary>
    public const int ArrayLength = 4;

    /// <summary>Builds each scene as SceneManager.LoadScene names it.</summary>
    public static void Install()
    {
        // Each call adds another handler, so calling Install twice would build every scene twice.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    /// <summary>
    /// Order matters here. Objects are made inactive, then every root component is wired, then Join
    /// sets scene-specific links, then models get Animation components, and only last are roots
    /// switched on, once every reference is set.
    /// </summary>
    public static void Build(string name)
    {
        built.Clear();
        roots.Clear();
        switch (name)
        {
            case "Splash":
                Make("Splash", null, typeof(Splash));
                break;
            case "MenuScene":
                Make("Main Camera", "MainCamera", typeof(Camera), typeof(AudioListener), typeof(CameraMove), typeof(SmoothFollow));
                Make("Menu", null, typeof(Menu), typeof(MenuClickHandler));
                Make("MenuAvatar", null, typeof(Animation), typeof(MenuAvatar));
                Make("Popup", null, typeof(Popup));
                Make("MenuPlayer", "Player", typeof(MenuPlayer));
                Make("MenuEnemy", null, typeof(MenuEnemy));
                break;
            case "GamePlayScene":
                Make("Main Camera", "MainCamera", typeof(KTCamera), typeof(AudioListener));
                Make("UI", null, typeof(UIController));
                Make("GameController", null, typeof(GameController), typeof(GameplayClickHandler), typeof(ShareController));
                Make("Popup", null, typeof(Popup));
                Make("SoundManager", null, typeof(SoundManager));
                Make("EnemyGenerator", null, typeof(EnemyGenerator));
                Make("Effects", null, typeof(EffectsHandler));
                Make("Bonfires", null, typeof(BonfireController));
                Make("Unlocker", null, typeof(DependentUnlocker));
                Make("Player", "Player", typeof(KTPlayer));
                break;
            case "DragonDemo": // 001_part's dragon customisation and animation demo
                Make("Main Camera", "MainCamera", typeof(Camera), typeof(cameraViewObject));
                Make("Dragon", null, typeof(Animator), typeof(dragonHeight), typeof(dragonAnimationDemo));
                Make("Controls", null, typeof(dragon_simpleSubstance), typeof(dragon_animationControl));
                Make("Touch", null, typeof(J_EasyTouchTemplate), typeof(J_EasyJoystickTemplate), typeof(J_EasyButtonTemplate));
                Make("Corner Left", null, typeof(bord));
                Make("Corner Right", null, typeof(bord));
                break;
            case "ModelViewer": // the game's model viewer and billing test panel, apart from the game's screen
                Make("Main Camera", "MainCamera", typeof(Camera), typeof(MouseLook));
                Make("Viewer", null, typeof(GUIController), typeof(KTInAppTestCS));
                break;
            // An unknown name returns before wiring, leaving both lists empty after the Clear
            // above.
            default:
                Debug.Log("No scene named " + name);
                return;
        }
        // Wires only root components. Components that Join adds later with Add are wired as they
        // are added.
        foreach (var g in roots) foreach (var c in g.GetComponents<Component>()) Wire(c, g);
        // Runs after Wire, so Join's settings replace the generated values rather than being
        // filled over.
        Join(name);
        // Any component with a public field model holding a GameObject that lacks Animation gets
        // one. Each PlayerAnimKeys name is indexed on it and its speed set to 1. ToArray snapshots
        // the components before the loop adds new ones.
        foreach (var c in built.SelectMany(g => g.GetComponents<Component>()).ToArray())
            if (c.GetType().GetField("model")?.GetValue(c) is GameObject model && model.GetComponent<Animation>() == null)
            {
                var clips = model.AddComponent<Animation>();
                foreach (var key in Enum.GetNames(typeof(Constants.PlayerAnimKeys))) clips[key].speed = 1;
            }
        // Boss tasks are taken out of roots, so this loop leaves them inactive along with the
        // popup.
        foreach (var g in roots) g.SetActive(g.GetComponent<Popup>() == null); // a popup waits hidden
    }

    /// <summary>The links a scene sets beyond plain placeholders.</summary>
    static void Join(string name)
    {
        // Gameplay: the ground, enemies, collectibles, family, bosses with their unlocking chain,
        // camera, physics and UI hooks.
        if (name == "GamePlayScene")
        {
            var game = Find<GameController>();
            var player = Find<KTPlayer>();
            game.adShowTimeInSeconds = 60;
            var generator = Find<EnemyGenerator>();
            // The chained assignment sets both caps to 3.
            generator.maxStag = generator.maxCompsagnathus = 3;
            // A 2000 by 2000 box one unit thick, centred half a unit down, so its top face is at y
            // = 0, the level the world objects stand on.
            var ground = Make("Terrain", "Terrain", typeof(BoxCollider));
            ground.layer = LayerMask.NameToLayer("Terrain");
            var terrain = ground.GetComponent<BoxCollider>();
            terrain.center = new Vector3(0, -0.5f, 0);
            terrain.size = new Vector3(2000, 1, 2000);
            // Converts a layer index into a one-bit mask; layer 8, for example, gives 1 << 8 =
            // 256.
            generator.enemyPlacementLayer = 1 << ground.layer;
            player.enemyLayer = 1 << LayerMask.NameToLayer("Enemy");
            // A trigger child of the player, so its 500 by 200 by 500 volume moves with the
            // player; its tag is what the check uses.
            var around = Child("EnemyGeneratorTrigger", player.gameObject, false);
            around.tag = "EnemyGeneratorTrigger";
            var sphere = around.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.size = new Vector3(500, 200, 500);
            // Only the first two of the generator's four placeholder enemies are set up, one stag
            // and one compsagnathus, matching the two caps set above.
            for (int i = 0; i < 2; i++)
            {
                var enemy = generator.enemies[i];
                enemy.type = i == 0 ? Constants.EnemyType.kEnemyStag : Constants.EnemyType.kEnemyCompsagnathus;
                Fighter(enemy);
            }
            var book = Place<Book>("Book", new Vector3(0, 0, 3), true);
            book.type = Constants.BookType.kBookNature;
            book.collectionText = "Book of Nature";
            // Not a trigger, so the player meets it as a solid body, unlike the book and the task.
            var log = Place<Log>("Log", new Vector3(3, 0, 0), false);
            log.owner = Constants.LogOwner.kOwnerPlayer;
            log.logNumber = 1;
            log.mateNumber = -1;
            var task = Place<Task>("Task", new Vector3(-3, 0, 0), true);
            task.taskNumber = 1;
            task.miniTaskNumber = -1;
            task.taskText = "Task 1";
            task.mainObject = task.gameObject;
            player.sphereRadius = 30; // how far a call for help reaches
            var bonfires = Find<BonfireController>();
            // Positions trace as i 0 to 3: z = -6, 6, -60, 60 on x = 0. Homes sit at x = -6, -2,
            // 2, 6 with z = -8. SetParent(null) first detaches each member from the player so
            // these are world positions.
            for (int i = 0; i < 4; i++) // the family stands about the world; once found, each goes home to its clan's bonfire
            {
                var member = player.familyMembers[i];
                member.familyNumber = i + 1;
                member.isHelpful = true;
                member.speed = 300;
                member.transform.SetParent(null, false);
                member.transform.position = new Vector3(0, 0, i % 2 == 0 ? -6 : 6) * (i < 2 ? 1 : 10);
                member.homeTransform = bonfires.clanBonefireObjects[i].transform;
                member.homeTransform.position = new Vector3(4 * i - 6, 0, -8);
            }
            World(player);
            // Boss tasks are numbered 2 to 4, after the plain task 1 placed above.
            var boss = Boss<EnemyBoss>("Boss", new Vector3(0, 0, -40), Constants.EnemyType.kEnemyHorse, 2);
            boss.bossType = Constants.EnemyBossType.kBossHorse;
            var superBoss = Boss<EnemyBoss>("Super Boss", new Vector3(-40, 0, -40), Constants.EnemyType.kEnemyDarkLord, 3);
            superBoss.bossCategory = Constants.BossCategory.kBossSuper;
            superBoss.bossType = Constants.EnemyBossType.kBossDarkLord;
            var clan = Boss<EnemyClanBoss>("Enemy Clan Boss", new Vector3(40, 0, -40), Constants.EnemyType.kEnemyClan, 4);
            clan.enemyClanNumber = 1;
            var unlocker = Find<DependentUnlocker>(); // the boss opens the way to the enemy clan, the clan to the super boss
            // Half a minute, so 30 seconds.
            unlocker.scheduleTimeInMinutes = 0.5f;
            unlocker.dependentBossItems = new[] { new DependentBossObject { bossType = boss.bossType, myGroup = boss.myCompleteGroup, myMapItem = boss.myCompleteGroup.GetComponent<bl_MiniMapItem>(),
                mainGroup = clan.myCompleteGroup, mapItem = clan.myCompleteGroup.GetComponent<bl_MiniMapItem>(), dependentEnemyClanNumber = clan.enemyClanNumber } };
            unlocker.dependentEnemyClanItems = new[] { new DependentEnemyClanObject { enemyClanNUmber = clan.enemyClanNumber, myGroup = clan.myCompleteGroup, myMapItem = clan.myCompleteGroup.GetComponent<bl_MiniMapItem>(),
                mainGroup = new[] { superBoss.myCompleteGroup }, mapItem = new[] { superBoss.myCompleteGroup.GetComponent<bl_MiniMapItem>() }, dependentSuperBossType = new[] { superBoss.bossType } } };
            // editUI already holds a wired GameObject from Wire; Add puts an EditPanel on it and
            // wires that too.
            Add(game.editUI, typeof(EditPanel));
            // Added with AddComponent rather than Add, so it is not wired; its receiver is set by
            // hand instead.
            var joystick = game.joystick.AddComponent<EasyJoystick>();
            joystick.receiverGameObject = game.gameObject;
            // Reparented without keeping world position, so targetPos and targetRotation below are
            // read in the player's space.
            var camera = Find<KTCamera>(); // a child of the player, turning about the player's model in the player's space
            camera.transform.SetParent(player.transform, false);
            camera.target = player.model.transform;
            camera.targetTransform = player.transform;
            camera.targetPos = new Vector3(0, 40, -100); // 8 up and 20 behind at the player's starting scale, 0.2
            camera.targetRotation = new Vector3(15, 0, 0);
            camera.topTargetPos = new Vector3(0, 150, 0); // 30 over the player, looking down
            camera.topTargetRotation = new Vector3(90, 0, 0);
            player.canHighFly = true;
            var body = player.GetComponent<Rigidbody>(); // heavy enough to come down against DoPhysics's lift while gliding; drag brings it to rest
            body.mass = 100;
            body.drag = 2;
            camera.GetComponent<CameraLookAt>().target = player.transform;
            foreach (var fireball in new[] { player.fireballPrefab, player.greenFireballPrefab, player.blueFireballPrefab }) // heavy enough to land among the enemies, and bouncy
            {
                fireball.GetComponent<Rigidbody>().mass = 5;
                fireball.GetComponent<BoxCollider>().material = new PhysicMaterial { bounciness = 0.5f };
            }
            var ui = Find<UIController>();
            // The game-over items, message and drink button start hidden, so the game's own code
            // has to reveal them.
            ui.gameOverItems.SetActive(false);
            ui.gameOverMessageText.gameObject.SetActive(false);
            ui.drinkButton.gameObject.SetActive(false);
            var clanColours = (EnemyClanMatIndex)Add(clan.gameObject, typeof(EnemyClanMatIndex)); // it wears its clan's material set
            clanColours.matIndex = 2;
            var handler = Find<GameplayClickHandler>();
            // The slider's new value is dropped; each handler is called with no arguments.
            ui.musicSlider.onValueChanged.AddListener(v => handler.MusicValueChanged());
            ui.sfxSlider.onValueChanged.AddListener(v => handler.SFXValueChanged());
            Toggles(ui.qualityButton);
        }
        if (name == "DragonDemo")
        {
            var dragon = Find<dragonAnimationDemo>().gameObject;
            var body = Find<dragon_simpleSubstance>().bodyMaterial;
            Find<dragon_animationControl>().target = dragon;
            Find<Camera>().transform.position = new Vector3(0, 2, -6);
            // The two corner objects share the bord type and differ only in this number.
            Find<bord>("Corner Left").type = 1;
            Find<bord>("Corner Right").type = 2;
            // Holds the Fins part's material. Fins comes before Head_C in the list, so by the time
            // Head_C is reached this is always set.
            ProceduralMaterial fins = null;
            foreach (var type in new[] { typeof(SFB_DragonMatchCarapace), typeof(SFB_DragonMatchFins), typeof(SFB_DragonMatchHead_A), typeof(SFB_DragonMatchHead_B),
                typeof(SFB_DragonMatchHead_C), typeof(SFB_DragonMatchSaddle), typeof(SFB_DragonMatchSpikes), typeof(SFB_DragonMatchTail_A), typeof(SFB_DragonMatchTail_B) })
            {
                // The part is named after the type without the prefix; SFB_DragonMatchTail_A, for
                // example, gives Tail_A.
                var part = Child(type.Name.Substring("SFB_DragonMatch".Length), dragon, false);
                var material = (ProceduralMaterial)Placeholder(typeof(ProceduralMaterial), part.name, part, false);
                part.AddComponent<MeshRenderer>().sharedMaterial = material;
                var match = Add(part, type);
                // Set by field name through reflection, so every listed type must declare a public
                // field named bodyMaterial.
                type.GetField("bodyMaterial").SetValue(match, body); // each part matches the body's colours
                if (match is SFB_DragonMatchFins) fins = material;
                if (match is SFB_DragonMatchHead_C head) head.finMaterial = fins;
            }
        }
        if (name == "MenuScene")
        {
            var menu = Find<Menu>();
            Toggles(menu.qualityButton);
            // The FamilyPanel sits on the object behind myClanMenu. Its two member objects get
            // Animation so the panel can play clips on them.
            var family = (FamilyPanel)Add(menu.myClanMenu.gameObject, typeof(FamilyPanel)); // the family's eggs beside my clan
            family.familyMember1.AddComponent<Animation>();
            family.familyMember2.AddComponent<Animation>();
            var avatar = Find<MenuAvatar>(); // plays its clips in turn, each its times over
            avatar.myAnimation = avatar.GetComponent<Animation>();
            // Three clips with play counts paired by index. Only Idle and Roar get clip lengths
            // set here.
            avatar.anims = new[] { "Idle", "Roar", "Walk" };
            avatar.animTimes = new[] { 2, 1, 3 };
            avatar.myAnimation["Idle"].clip.length = 1.5f;
            avatar.myAnimation["Roar"].clip.length = 2;
            var camera = Find<CameraMove>(); // moves and turns in over a second, then follows the menu player
            // The camera starts at (0, 10, -20) and has targetPos (0, 2, -6). Following is
            // switched off here.
            camera.transform.position = new Vector3(0, 10, -20);
            camera.targetPos = new Vector3(0, 2, -6);
            camera.targetAngles = new Vector3(10, 0, 0);
            var follow = camera.GetComponent<SmoothFollow>();
            follow.target = Find<MenuPlayer>().transform;
            follow.enabled = false;
        }
        if (name == "ModelViewer")
        {
            // Ten prefabs named Modello 1 to Modello 10, each with a MeshRenderer.
            Find<GUIController>().ListaPrefInst = Enumerable.Range(1, 10).Select(i => Host.Prefab("Modello " + i, typeof(MeshRenderer))).ToArray();
            Find<Camera>().transform.position = new Vector3(0, 1, -5);
        }
    }

    /// <summary>The world's scripted objects: along the way ahead of the player (+z) water, fire, a mushroom, a cave, the wise cat,
    /// a special-effect enemy's area, a breakable prop and a flare; a tree trunk where member 2 runs home; boundaries at the world's edge.</summary>
    static void World(KTPlayer player)
    {
        // A 0.5-high box centred at y = -0.25, so the water's top is level with the ground at y =
        // 0. Along +z follow fire at 15, mushroom at 17, cave at 23, cat at 28, special area at
        // 33, crate at 38 and flare at 45.
        var water = Place<ScrollingUVs_Layers>("Water", new Vector3(0, -0.25f, 11), false);
        water.GetComponent<BoxCollider>().size = new Vector3(4, 0.5f, 4);
        water.gameObject.AddComponent<MeshRenderer>();
        Place<Fire>("Fire", new Vector3(0, 0, 15), true);
        // Place with BoxCollider returns the collider Make already added, so the mushroom is a
        // plain solid box.
        Place<BoxCollider>("Mushroom", new Vector3(0, 0, 17), false);
        Place<CaveArea>("CaveArea", new Vector3(0, 0, 23), true).GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        Place<WiseObject>("WiseCat", new Vector3(0, 0, 28), true).tips = new[] { "Drink at the water when it runs low.", "A mushroom fills you up again." };
        // Made with Make rather than Place, so its collider comes from Enemy's companions
        // (Rigidbody and BoxCollider) when Add puts the Enemy on.
        var special = Make("Special Enemy", null);
        special.transform.position = new Vector3(5, 0, 33);
        var enemy = (Enemy)Add(special, typeof(Enemy));
        enemy.type = Constants.EnemyType.kEnemyStag;
        enemy.isColliderTriggerEnemy = true; // idle where it stands, not to be provoked
        var effect = Host.Prefab("Special Effect", typeof(BoxCollider), typeof(EffectSettings));
        effect.tag = "SpecialEffect";
        var attack = special.AddComponent<SpecialEffectEnemy>();
        attack.specialEffect = effect;
        // Added with AddComponent, so it is wired by hand to get what Add would have filled in.
        Wire(attack, special);
        var area = Place<SpecialEffectTrigger>("Special Area", new Vector3(0, 0, 33), true);
        area.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        area.specialEnemy = attack;
        var prop = Place<WakeOnTouch>("Crate", new Vector3(0, 0, 38), false);
        prop.resetPlacement = true;
        // The crate and two fragments all get kinematic bodies without gravity. Only the fragments
        // get a renderer and BreakableFragment, sitting one unit up at x = -0.5 and 0.5.
        foreach (var piece in new[] { prop.gameObject, Child("Fragment 1", prop.gameObject, false), Child("Fragment 2", prop.gameObject, false) })
        {
            var body = piece.AddComponent<Rigidbody>(); // asleep in place until woken
            body.isKinematic = true;
            body.useGravity = false;
            if (piece == prop.gameObject) continue;
            piece.transform.localPosition = new Vector3(piece.name == "Fragment 1" ? -0.5f : 0.5f, 1, 0);
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<BreakableFragment>();
        }
        var flare = Make("Flare", null, typeof(MeshRenderer), typeof(FlareDisabler));
        flare.transform.position = new Vector3(0, 3, 45);
        Child("Lens Flare", flare, false).AddComponent<LensFlare>();
        var trunk = Place<Trunk>("Tree", new Vector3(-2.2f, 0, -3), false);
        trunk.gameObject.AddComponent<Rigidbody>();
        trunk.gameObject.AddComponent<MeshRenderer>();
        // AudioClip is created directly, not through Placeholder.
        trunk.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        // Walls 1000 out on each side. Forward and back give 2000 by 50 by 1 walls across x, and
        // left and right give 1 by 50 by 2000 walls across z, so together they close a square.
        foreach (var side in new[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right })
            Place<BoxCollider>("BoundaryCollider", side * 1000, false).size = new Vector3(side.x == 0 ? 2000 : 1, 50, side.z == 0 ? 2000 : 1);
        var live = Make("Live Scene", null, typeof(LiveSceneHandler)).GetComponent<LiveSceneHandler>();
        live.liveCombinations = new[] { Child("Combination 1", live.gameObject, false), Child("Combination 2", live.gameObject, false) };
        // Both combinations start inactive, so State reports live combination 0 until the game
        // switches one on.
        foreach (var combination in live.liveCombinations) combination.SetActive(false);
        Child("Mesh", player.model, false).AddComponent<AnimMovementStopper>(); // holds its place in the model whatever the clip
    }

    /// <summary>A world object on the ground that the player walks into.</summary>
    static T Place<T>(string name, Vector3 at, bool trigger) where T : Component
    {
        // Tagged with its own name and given a BoxCollider. Any component type T is added through
        // Add, so it is wired at once.
        var g = Make(name, name, typeof(BoxCollider));
        g.transform.position = at;
        g.GetComponent<BoxCollider>().isTrigger = trigger;
        // For T that is BoxCollider, Add finds the existing collider and returns it without adding
        // another.
        return (T)Add(g, typeof(T));
    }

    /// <summary>
    /// Turns an enemy into an attacker that closes in and deals damage. Its Body child is made with
    /// new GameObject, not Child, so it is not in built and Find never sees it.
    /// </summary>
    static void Fighter(Enemy enemy)
    {
        enemy.canAttack = true;
        enemy.distanceCheckValue = 2;
        enemy.damageValue = 10;
        enemy.speed = 300;
        var body = new GameObject("Body", typeof(MeshRenderer));
        body.transform.SetParent(enemy.transform, false);
        body.AddComponent<EnemyRenderer>().parent = enemy;
    }

    /// <summary>A boss in its group out in the world: the player coming near provokes it; its task shows once it is killed.</summary>
    static T Boss<T>(string name, Vector3 at, Constants.EnemyType type, int taskNumber) where T : Component
    {
        // The group's sphere trigger, 30 by 10 by 30, is the nearness that provokes the boss
        // through EnemyTrigger. The boss itself is a child enemy, so it switches on with the
        // group.
        var group = Make(name + " Group", null, typeof(SphereCollider), typeof(EnemyTrigger), typeof(EnemyCreatorPlace), typeof(bl_MiniMapItem));
        group.transform.position = at;
        var near = group.GetComponent<SphereCollider>();
        near.isTrigger = true;
        near.size = new Vector3(30, 10, 30);
        var place = group.GetComponent<EnemyCreatorPlace>();
        place.smallEnemies = new Enemy[0];
        place.bigEnemy = (Enemy)Add(Child(name, group, false), typeof(Enemy));
        place.bigEnemy.type = type;
        place.bigEnemy.isColliderTriggerEnemy = place.bigEnemy.canColliderTriggerEnemyBeAttacked = true;
        Fighter(place.bigEnemy);
        group.GetComponent<EnemyTrigger>().creatorPlace = place;
        group.GetComponent<EnemyTrigger>().type = Constants.EnemyTriggerType.kEnemyTriggerBig;
        var task = Place<Task>(name + " Task", at + new Vector3(0, 0, 5), true);
        // Make left the task inactive. Taking it out of roots keeps Build's last loop from
        // switching it on, while it stays in built for Find.
        roots.Remove(task.gameObject); // hidden until the boss is killed
        task.taskNumber = taskNumber;
        task.miniTaskNumber = -1;
        task.taskText = "Task " + taskNumber;
        task.mainObject = task.gameObject;
        // The boss component goes on the enemy's object. T must declare public fields
        // myCompleteGroup and task, which are set by name.
        var boss = place.bigEnemy.gameObject.AddComponent<T>();
        typeof(T).GetField("myCompleteGroup").SetValue(boss, group);
        typeof(T).GetField("task").SetValue(boss, task);
        return boss;
    }

    /// <summary>
    /// Each listener presses only when its toggle turns on, so turning one off calls nothing.
    /// </summary>
    static void Toggles(QualityButton quality)
    {
        quality.highToggle.onValueChanged.AddListener(on => { if (on) quality.HighPressed(); });
        quality.mediumToggle.onValueChanged.AddListener(on => { if (on) quality.MediumPressed(); });
        quality.lowToggle.onValueChanged.AddListener(on => { if (on) quality.LowPressed(); });
    }

    /// <summary>
    /// All lookups search built in creation order and return the first match, skipping destroyed
    /// objects, since a destroyed GameObject converts to false.
    /// </summary>
    public static T Find<T>() where T : Component => (T)Find(typeof(T));
    public static T Find<T>(string name) where T : Component =>
        built.Where(g => g && g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    public static Component Find(Type type) =>
        built.Where(g => g).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);

    /// <summary>
    /// Creates a root: inactive, optionally tagged, and recorded in both lists. For each type, its
    /// companions go on before it, with Append putting the type last. KTPlayer, for example, gives
    /// Rigidbody, CapsuleCollider and then KTPlayer. Components already present are not added
    /// twice. Nothing is wired here; Build wires roots later.
    /// </summary>
    static GameObject Make(string name, string tag, params Type[] types)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (tag != null) g.tag = tag;
        built.Add(g);
        roots.Add(g);
        foreach (var t in types)
            foreach (var n in companions.TryGetValue(t, out var needs) ? needs.Append(t) : new[] { t })
                if (g.GetComponent(n) == null) g.AddComponent(n);
        return g;
    }

    /// <summary>Adds the component and what it needs beside it, each with its references set.</summary>
    static Component Add(GameObject g, Type t)
    {
        // Unlike Make, wires each component it adds straight away. If t is already on the object,
        // its existing component is returned untouched.
        foreach (var n in companions.TryGetValue(t, out var needs) ? needs.Append(t) : new[] { t })
            if (g.GetComponent(n) == null) Wire(g.AddComponent(n), g);
        return g.GetComponent(t);
    }

    /// <summary>Fills each reference the scene would set and the game left empty.</summary>
    static void Wire(object owner, GameObject host)
    {
        // Walks from the concrete type up its base types, stopping before MonoBehaviour or object.
        // DeclaredOnly makes each level list only its own fields, so none is visited twice.
        for (var t = owner.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public fields or those marked SerializeField, the ones a scene file could
                // set.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                var value = f.GetValue(owner);
                // A Unity Object is tested with its overloaded !=, so a destroyed reference counts
                // as empty. Any value already set, by an initializer or earlier code, is kept.
                if (value is Object o ? o != null : value != null) continue;
                // Fields named with Prefab, and the generator's enemies, get detached prefabs
                // rather than children of the owner's object.
                var made = Placeholder(f.FieldType, f.Name, host, f.Name.Contains("Prefab") || owner is EnemyGenerator && f.Name == "enemies");
                // When Placeholder gives null (non-clip strings, structs, enums), the field keeps
                // its current value.
                if (made != null) f.SetValue(owner, made);
            }
    }

    static object Placeholder(Type type, string name, GameObject host, bool prefab)
    {
        if (type.IsArray)
        {
            var element = type.GetElementType();
            // Arrays of primitives, and string arrays whose name lacks Anim, come out empty. Any
            // other array gets four elements named with an index. A string field runAnims, for
            // example, gives runAnims0 to runAnims3.
            var array = Array.CreateInstance(element, element.IsPrimitive || element == typeof(string) && !name.Contains("Anim") ? 0 : ArrayLength);
            for (int i = 0; i < array.Length; i++) array.SetValue(Placeholder(element, name + i, host, prefab), i);
            return array;
        }
        // Only names containing Anim (case-sensitive) get a string, which is the name itself; any
        // other string gives null.
        if (type == typeof(string)) return name.Contains("Anim") ? name : null; // a clip name
        if (type == typeof(GameObject)) return Child(name, host, prefab);
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A MonoBehaviour reference reuses the first root component of that type, so a field
            // typed as a scene controller points at the scene's own one. Prefab requests never
            // reuse, and other component types always get a new child.
            var shared = prefab ? null : roots.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
            if (shared != null && typeof(MonoBehaviour).IsAssignableFrom(type)) return shared;
            if (type == typeof(Text) && !prefab) host = Child(name + " Badge", host, false); // a text sits on its own badge or button, which the game may switch off
            // RectTransform fields need a child built with a RectTransform; other Transform fields
            // take the plain child's transform.
            var g = Child(name, host, prefab, type == typeof(RectTransform));
            if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
            // Abstract Renderer and Collider fields get MeshRenderer and BoxCollider. Add wires
            // the new component, so its own fields are filled in turn.
            var c = Add(g, type == typeof(Renderer) ? typeof(MeshRenderer) : type == typeof(Collider) ? typeof(BoxCollider) : type);
            // Every renderer made here carries two blank materials.
            if (c is Renderer r) r.materials = new[] { new Material(), new Material() };
            return c;
        }
        if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
        {
            // Other non-abstract Unity objects, such as materials, are created directly; the true
            // argument allows a non-public constructor. They are named after the field.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        // A serializable class with a parameterless constructor is created and wired recursively
        // against the same host, so its own references fill the same way.
        if (type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null)
        {
            var item = Activator.CreateInstance(type);
            Wire(item, host);
            return item;
        }
        return null;
    }

    static GameObject Child(string name, GameObject host, bool prefab, bool rect = false)
    {
        var types = rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
        // A prefab comes from Host.Prefab and is left unparented; any other child is parented with
        // worldPositionStays false, so it sits at the host's origin. Both go into built for Find,
        // never into roots.
        var g = prefab ? Host.Prefab(name, types) : new GameObject(name, types);
        if (!prefab) g.transform.SetParent(host.transform, false);
        built.Add(g);
        return g;
    }
}
