// The start: loads the Splash scene, runs the game and reads commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns each line typed on standard input into a simulated input, usually followed by one or more
/// game frames, so the game's own handlers do the work and State prints what changed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unrecognised command. Each verb here matches a case
    /// in Command, except quit, which Main handles before Command is called.
    /// </summary>
    const string Help = "commands: run SECONDS | click METHOD [NUMBER] | slider NAME VALUE | toggle NAME | joystick X Y | release | drag DX DY | key NAME | gui CAPTION | platform NAME | scene NAME | state | quit";

    /// <summary>
    /// Sets the platform, hooks scene building, loads the first scene, then reads commands until
    /// end of input or quit.
    /// </summary>
    public static void Main()
    {
        // Set before any scene exists, so code that checks Application.platform while the Splash
        // scene starts already sees Android. The platform command can change it later.
        Application.platform = RuntimePlatform.Android;
        // Must come before LoadScene: it subscribes Build to sceneLoaded, so loading Splash below
        // builds that scene's objects. In the reverse order the first scene would not be built.
        Scenes.Install();
        SceneManager.LoadScene("Splash");
        Console.WriteLine(Help);
        string line;
        // ReadLine returns null at end of input, which ends the loop the same way quit does.
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries keeps repeated spaces from making empty words, and a blank line
            // gives zero words, which the next line skips.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // An exception from any command is printed and the loop carries on. A missing argument
            // raises IndexOutOfRangeException, and a word that is not a number raises
            // FormatException.
            try { Command(words); }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
    }

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses with a dot whatever the machine's locale. Text
    /// that is not a number throws, and Main catches it.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// words[0] is the verb. Most verbs set an input and then run Host.Frame once, so the game
    /// reacts in the next frame. platform, scene and state run no frame.
    /// </summary>
    public static void Command(string[] words)
    {
        // Everything after the verb, joined back with single spaces, so a multi-word GUI caption
        // or key name survives the split. It is null when the verb has no argument.
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        switch (words[0])
        {
            case "run": Host.Run(Number(words[1])); break;
            // The optional third word is handed on to Click as the handler's number.
            case "click": Click(words[1], words.Length > 2 ? words[2] : null); Host.Frame(); break;
            case "slider": Named<Slider>(words[1]).value = Number(words[2]); Host.Frame(); break;
            // Only ever turns a toggle on. This fits the quality toggles, whose listeners added in
            // Scenes.Toggles act only when the new value is true.
            case "toggle": Named<Toggle>(words[1]).isOn = true; Host.Frame(); break;
            case "joystick": Scenes.Find<EasyJoystick>().Move(new Vector2(Number(words[1]), Number(words[2]))); Host.Frame(); break;
            case "release": Scenes.Find<EasyJoystick>().Release(); Host.Frame(); break;
            // Holds mouse button 0 with the Mouse X and Mouse Y axes set for exactly one frame,
            // then clears all three. For example, drag 5 0 gives one frame with Mouse X at 5, and
            // later frames see no drag.
            case "drag": Input.mouseButtons[0] = true; Input.SetAxis("Mouse X", Number(words[1])); Input.SetAxis("Mouse Y", Number(words[2])); Host.Frame();
                Input.mouseButtons[0] = false; Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0); break;
            // Runs one frame with the key down and a second with it up, so code that checks for a
            // press or a release each sees its own frame.
            case "key": Input.Press(arg); Host.Frame(); Input.Release(arg); Host.Frame(); break;
            // Sets GUI.pressed to the caption, then runs a frame so the GUI code that draws that
            // caption can respond.
            case "gui": GUI.pressed = arg; Host.Frame(); break;
            // Enum.Parse is case-sensitive and throws on an unknown name, which Main reports. No
            // frame runs; the new platform is seen by whatever runs next.
            case "platform": Application.platform = Enum.Parse<RuntimePlatform>(arg); break;
            // Raises sceneLoaded, so Scenes.Build makes the new scene and clears its lists first.
            // After this, Find sees only the new scene's objects.
            case "scene": SceneManager.LoadScene(arg); break;
            case "state": State(); break;
            default: Console.WriteLine(Help); break;
        }
    }

    /// <summary>Presses a UI button: calls the named handler method of the scene, with the button's number if it has one.</summary>
    static void Click(string method, string number)
    {
        // Handler types are tried in this order. The first one present in the scene that has a
        // matching public method wins, so a method name shared by two handlers goes to the earlier
        // type.
        foreach (var type in new[] { typeof(GameplayClickHandler), typeof(MenuClickHandler), typeof(Menu), typeof(Popup), typeof(FamilyPanel), typeof(EditPanel),
            typeof(dragon_animationControl), typeof(dragon_simpleSubstance) })
        {
            var handler = Scenes.Find(type);
            // Matches on name and parameter count: a call with a number needs a one-parameter
            // method, and a call without one needs a parameterless method.
            var m = type.GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (number == null ? 0 : 1));
            if (handler != null && m != null)
            {
                // The number is parsed as a float and then converted to the parameter's type. For
                // example, click NAME 2 passes int 2, and 2.7 becomes int 3 by Convert's rounding.
                // An exception thrown by the handler arrives wrapped in TargetInvocationException.
                m.Invoke(handler, number == null ? null : new[] { Convert.ChangeType(Number(number), m.GetParameters()[0].ParameterType) });
                return;
            }
        }
        // Reached when none of the listed types is in the scene, or none has a method with this
        // name and parameter count.
        Console.WriteLine("no handler for " + method);
    }

    /// <summary>
    /// Finds a component on the built object with this exact name. A null result becomes an
    /// exception, so a misspelt name is reported instead of failing later on a null.
    /// </summary>
    static T Named<T>(string name) where T : Component =>
        Scenes.Find<T>(name) ?? throw new ArgumentException("no " + typeof(T).Name + " named " + name);

    /// <summary>
    /// Picks its output by which scene is built: dragon demo first, then model viewer, and
    /// otherwise the saved Controller values plus the lines for whatever the menu or gameplay scene
    /// contains.
    /// </summary>
    static void State()
    {
        // Scenes.Build adds dragonAnimationDemo only in DragonDemo, so finding one means that
        // scene is up, and the method returns after its lines.
        var dragon = Scenes.Find<dragonAnimationDemo>();
        if (dragon != null)
        {
            var body = Scenes.Find<dragon_simpleSubstance>().bodyMaterial;
            Console.WriteLine($"dragon at {dragon.transform.position}, animator {dragon.GetComponent<Animator>().state}, gliding {dragon.GetComponent<Animator>().GetBool("gliding")}, " +
                $"camera at {Scenes.Find<cameraViewObject>().transform.position}, body hue {body.GetProceduralFloat("BodyHue")}");
            foreach (var part in dragon.GetComponentsInChildren<MeshRenderer>())
                Console.WriteLine($"part {part.name}: {string.Join(", ", ((ProceduralMaterial)part.sharedMaterial).Inputs())}");
            return;
        }
        // GUIController is built only in ModelViewer.
        if (Scenes.Find<GUIController>() != null)
        {
            // The shown model is the first object tagged Finish; with none, both name and angle
            // print as none or empty through the null-conditional.
            var shown = GameObject.FindGameObjectsWithTag("Finish").FirstOrDefault();
            Console.WriteLine($"model {shown?.name ?? "none"}, turned {shown?.transform.eulerAngles.y:0.#}, camera turned {Camera.main.transform.eulerAngles}");
            return;
        }
        // Printed for every other scene, Splash and MenuScene included, since these values come
        // from Controller rather than from scene objects.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, level {Controller.GetLevel()}, currency {Controller.GetCurrency()}, " +
            $"strength {Controller.GetStrength()}, attack {Controller.GetAttack()}, magic {Controller.GetMagicPoints()}, " +
            $"music {Controller.GetMusicValue()}, sfx {Controller.GetSFXValue()}, quality {Controller.GetQuality()}");
        Console.WriteLine($"kills {Controller.GetTotalKills()}, invincibilities {Controller.GetInvincibilities()}, healings {Controller.GetHealings()}, " +
            $"fireballs {Controller.GetFireballs()}, lightnings {Controller.GetLightenings()}, avatar {Controller.GetAvatarMatIndex()}, " +
            $"family {string.Join("", Enumerable.Range(1, 4).Select(i => Controller.IsFamilyMemberUnlocked(i) ? i.ToString() : "-"))}, " +
            $"helping {string.Join("", Scenes.Find<KTPlayer>()?.familyMembers.Select(m => m.IsHelping ? m.familyNumber.ToString() : "-") ?? new[] { "----" })}, " +
            $"eggs hatched {string.Join("", Enumerable.Range(1, 4).Select(i => Controller.GetEggHatched(i) ? i.ToString() : "-"))}");
        // Lists the boss types for which the given check is true. Skip(1) leaves out the enum's
        // first declared value.
        string Killed(Func<Constants.EnemyBossType, bool> killed) => string.Join(" ", Enum.GetValues<Constants.EnemyBossType>().Skip(1).Where(killed));
        Console.WriteLine($"bosses killed {Killed(Controller.IsBossKilled)}, super bosses killed {Killed(Controller.IsSuperBossKilled)}, " +
            $"enemy clans killed {string.Join("", Enumerable.Range(1, 4).Select(i => Controller.IsEnemyClanKilled(i) ? i.ToString() : "-"))}");
        // A KTPlayer exists only in GamePlayScene, so the gameplay-only lines below are all
        // guarded by player != null.
        var player = Scenes.Find<KTPlayer>();
        if (player != null)
            Console.WriteLine($"player {player.State} at {player.transform.position}, playing {player.model.GetComponent<Animation>().playing}, " +
                $"camera at {Camera.main.transform.position}, started {GameController.SharedController().HasGameStarted}, enemies {Scenes.Find<EnemyGenerator>().enemyPool.GetComponentsInChildren<Enemy>().Length}");
        var avatar = Scenes.Find<MenuAvatar>();
        if (avatar != null)
            Console.WriteLine($"avatar playing {avatar.myAnimation.playing}, camera at {Camera.main.transform.position} turned {Camera.main.transform.eulerAngles}, following {Camera.main.GetComponent<SmoothFollow>().enabled}");
        // Looked up unconditionally but used only under player != null, which in the scenes Build
        // makes also means a UIController is present.
        var ui = Scenes.Find<UIController>();
        if (player != null)
            Console.WriteLine($"health {ui.healthSlider.GetComponent<Slider>().value}, water {ui.waterSlider.GetComponent<Slider>().value:0.####}, " +
                $"game over {ui.gameOverItems.activeSelf}, message {(ui.msgText.gameObject.activeInHierarchy ? ui.msgText.text?.Replace('\n', ' ') : "none")}");
        if (player != null)
            Console.WriteLine($"drink button {ui.drinkButton.gameObject.activeSelf}, fog {Scenes.Find<CaveArea>().innerFogEffects[0].activeSelf}, flare {Scenes.Find<LensFlare>().gameObject.activeSelf}, " +
                $"live combination {Array.FindIndex(Scenes.Find<LiveSceneHandler>().liveCombinations, c => c.activeSelf) + 1}, crate at {Scenes.Find<WakeOnTouch>().transform.position}");
        if (player != null)
            Console.WriteLine($"book picked {Controller.IsBookPicked(Constants.BookType.kBookNature)}, log touched {Controller.IsLogTouched(Constants.LogOwner.kOwnerPlayer, 1, -1)}, task done {Controller.IsTaskCompleted(1)}");
        // Without an EnemyGenerator the loop runs over an empty array and prints nothing.
        foreach (var enemy in Scenes.Find<EnemyGenerator>()?.enemyPool.GetComponentsInChildren<Enemy>() ?? new Enemy[0])
            Console.WriteLine($"enemy {enemy.Type} {enemy.State} at {enemy.transform.position}, health {enemy.energyBar.valueCurrent}");
        var popup = Scenes.Find<Popup>();
        // Newlines are flattened so each printed report stays on one output line.
        if (popup != null && popup.IsPopupActive()) Console.WriteLine("popup: " + popup.messageLabel.text.Replace('\n', ' '));
    }
}
