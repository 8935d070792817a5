/*
 * The program: does Unity's part for the game. It builds the scene that the Unity scene would
 * hold (the UnityGameFramework components, the game's entry, localization and SDK components, the
 * UI root canvas and the procedures), then runs frames of 1/60 s and takes the player's commands
 * from standard input, one a line: wait S, click NAME [N], pick NAME N, touch X Y [X Y ...], screen,
 * quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BralaVik;
using GameFramework.Procedure;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public static class Program
{
    public static int Main(string[] args)
    {
        int saveArg = Array.IndexOf(args, "--save");
        Application.persistentDataPath = saveArg >= 0 && saveArg + 1 < args.Length
            ? Path.GetFullPath(args[saveArg + 1])
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slice-puzzle");
        Directory.CreateDirectory(Application.persistentDataPath);
        BuildScene();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }

            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    break;
                case "pick":
                    Pick(words[1], int.Parse(words[2]));
                    break;
                case "touch":
                    Touch(words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray());
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        return 0;
    }

    /// <summary>
    /// The scene: the framework's components on one object, the game's own components beside
    /// them, the UI root canvas "UIForm" with its groups, the sound groups and the procedures
    /// with the preload one as the entrance.
    /// </summary>
    private static void BuildScene()
    {
        GameObject framework = new GameObject("GameFramework");
        framework.AddComponent<BaseComponent>();
        framework.AddComponent<EventComponent>();
        framework.AddComponent<FsmComponent>();
        framework.AddComponent<ResourceComponent>();
        framework.AddComponent<DataTableComponent>();
        framework.AddComponent<SoundComponent>();
        framework.AddComponent<SettingComponent>();
        framework.AddComponent<UnityGameFramework.Runtime.LocalizationComponent>();
        framework.AddComponent<LocalizeCompExt>();

        GameObject uiRoot = new GameObject("UIForm");
        uiRoot.AddComponent<Canvas>();
        uiRoot.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        UIComponent ui = framework.AddComponent<UIComponent>();
        ui.UIInstanceRoot = uiRoot.transform;
        ui.UIGroupHelperType = typeof(Game.GameFramework.Extensions.UI.UGuiGroupHelper);
        string[] groups = { "ui", "pop", "msg", "loading", "resourceBar" };
        for (int i = 0; i < groups.Length; i++)
        {
            ui.AddUIGroup(groups[i], i);
        }

        SoundComponent sound = framework.GetComponent<SoundComponent>();
        sound.AddSoundGroup("Music");
        sound.AddSoundGroup("UISound");

        new GameObject("Sdk").AddComponent<SdkComponent>();
        new GameObject("GameEntry").AddComponent<BralaVik.GameEntry>();

        framework.AddComponent<ProcedureComponent>().Initialize(typeof(ProcedurePreload), new ProcedureBase[]
        {
            new ProcedurePreload(), new ProcedureLogin(), new ProcedureLoad(), new ProcedureMain(), new ProcedureBattle(),
        });
    }

    private static IEnumerable<UIForm> OpenForms()
    {
        return UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>().GetAllLoadedUIForms()
            .Where(form => form.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// The active buttons and toggles of a form, in the order the screen lists them.
    /// </summary>
    private static IEnumerable<Selectable> Buttons(UIForm form)
    {
        return form.GetComponentsInChildren<Selectable>().Where(b => b is Button || b is Toggle);
    }

    /// <summary>
    /// Clicks the Nth interactable button (or toggle) of that name, in the order the screen lists them.
    /// </summary>
    private static void Click(string name, int n)
    {
        Selectable chosen = OpenForms().SelectMany(Buttons).Where(b => b.name == name && b.IsInteractable()).Skip(n - 1).FirstOrDefault();
        if (chosen is Button button)
        {
            button.onClick.Invoke();
        }
        else if (chosen is Toggle toggle)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Console.WriteLine("no button named " + name + (n > 1 ? " (" + n + ")" : "") + " on screen");
        }
    }

    /// <summary>
    /// Sets the dropdown of that name to its Nth option, as a player's choice does.
    /// </summary>
    private static void Pick(string name, int n)
    {
        TMPro.TMP_Dropdown dropdown = OpenForms().SelectMany(form => form.GetComponentsInChildren<TMPro.TMP_Dropdown>())
            .FirstOrDefault(d => d.name == name && d.IsInteractable());
        if (dropdown == null || n < 1 || n > dropdown.options.Count)
        {
            Console.WriteLine("no dropdown named " + name + " with an option " + n + " on screen");
            return;
        }

        dropdown.value = n - 1;
    }

    /// <summary>
    /// A finger down at the first point, moving one point a frame, then up at the last one.
    /// </summary>
    private static void Touch(float[] coordinates)
    {
        int count = coordinates.Length / 2;
        Vector2 point = Vector2.zero;
        for (int i = 0; i < count; i++)
        {
            point = new Vector2(coordinates[2 * i], coordinates[2 * i + 1]);
            EasyTouch.SimulateTouch(i == 0 ? TouchPhase.Began : TouchPhase.Moved, point);
            Engine.Step();
        }

        EasyTouch.SimulateTouch(TouchPhase.Ended, point);
        Engine.Step();
    }

    /// <summary>
    /// Each open form with its active texts, buttons (a toggle with its state, "(off)" when it
    /// cannot be pressed) and dropdowns (their options, the chosen one marked), then the battle's
    /// state line.
    /// </summary>
    private static void PrintScreen()
    {
        foreach (UIForm form in OpenForms())
        {
            Console.WriteLine("[" + Path.GetFileNameWithoutExtension(form.UIFormAssetName) + "]");
            foreach (Component text in form.GetComponentsInChildren<Component>())
            {
                string value = text is Text t ? t.text : text is TMPro.TMP_Text tmp ? tmp.text : null;
                if (!string.IsNullOrEmpty(value))
                {
                    Console.WriteLine("  " + text.name + ": " + value.Replace("\n", " "));
                }
            }

            string[] buttons = Buttons(form)
                .Select(b => b.name + (b is Toggle t ? (t.isOn ? " [on]" : " [ ]") : "") + (b.IsInteractable() ? "" : " (off)")).ToArray();
            if (buttons.Length > 0)
            {
                Console.WriteLine("  buttons: " + string.Join(", ", buttons));
            }

            foreach (TMPro.TMP_Dropdown dropdown in form.GetComponentsInChildren<TMPro.TMP_Dropdown>())
            {
                Console.WriteLine("  dropdown " + dropdown.name + ": " + string.Join(", ",
                    dropdown.options.Select((option, i) => option.text + (i == dropdown.value ? " [chosen]" : ""))));
            }
        }

        GameInfoContext gameInfo = Contexts.sharedInstance.gameInfo;
        if (gameInfo.hasStateInfo)
        {
            GameEntity main = Contexts.sharedInstance.game.GetEntities(GameMatcher.MainInfo).FirstOrDefault(e => e.hasShapeInfo);
            float left = main == null ? 0 : 100f * main.shapeInfo.currentArea / main.shapeInfo.originArea;
            int darts = Contexts.sharedInstance.game.GetEntities(GameMatcher.DartInfo).Count(e => !e.hasDestroyed);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "battle: {0}, area left {1:0.0}%, darts {2}",
                gameInfo.stateInfo.State, left, darts));
        }
    }
}
