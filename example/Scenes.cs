using System;
using System.Collections.Generic;
using System.Reflection;
using NiobiumStudios;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as the engine would load them from their scene files: each
/// object is named after the inspector field that it fills, and a field with no object yet gets
/// one, so the scripts that share a name share the object.
/// </summary>
public static class Scenes
{
    public static readonly (string name, Action build)[] BuildOrder =
    {
        ("Menu", Menu),
        ("1_Arcade", () => Match<ControllerArcade>(new Vector3(34f, 6f, 0f), "Arcade_Starting_Text",
            "Score the points the level asks for before your arrows run out.", "Panel_Success", "Good_Job_Text", "FinalScoreValue")),
        ("1vs1 Mode", () => Match<Controller1V1>(new Vector3(34f, 6f, 0f), "Arcade_Starting_Text",
            "Take turns with Player2, eight arrows each. The higher score wins.", "Panel_Game_Complete", "Good_Job_Text")),
        ("My_Distance_Mode", () => Match<ControllerDistance>(new Vector3(30f, 6f, 0f), "Distance_Starting_Text",
            "Every hit takes you further back. A miss costs a life.")),
        ("My_Time_Mode", () => Match<ControllerTimeAttack>(new Vector3(24f, 6f, 0f), "Time_Starting_Text",
            "Hit the target before the time runs out. Every hit gives you more time.")),
    };

    // The lengths at which the scripts index their arrays and lists.
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        ["colors"] = 5, ["aimLamps"] = 5, ["targetLamps"] = 3, ["sectorSprites"] = 5, ["Wind_Img"] = 3,
        ["Envirnment"] = 3, ["WindImgs"] = 9, ["WindImg"] = 8, ["Hearts"] = 7,
    };

    // Fields of several scripts that the scene fills with one object.
    static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
    {
        ["Mainpenal"] = "mainmanu", ["canvasRect"] = "Canvas",
    };

    // Objects that sit in a panel; other texts and images sit in the scene's main panel, the rest
    // on the canvas.
    static readonly Dictionary<string, string> panels = new Dictionary<string, string>
    {
        ["Name"] = "Profile_penal", ["dropdown"] = "Profile_penal", ["Select"] = "Shop_Penal",
        ["Select1"] = "Shop_Penal", ["Select2"] = "Shop_Penal", ["Select3"] = "Shop_Penal",
        ["BowSelect"] = "Shop_Penal", ["BowSelect1"] = "Shop_Penal", ["BowSelect2"] = "Shop_Penal",
        ["BowSelect3"] = "Shop_Penal", ["insuficient_Balance"] = "Shop_Penal",
        ["BowInsufficent_Balance"] = "Shop_Penal", ["Play_Button"] = "PanelStart",
        ["Arcade_Starting_Text"] = "PanelStart", ["Distance_Starting_Text"] = "PanelStart",
        ["Time_Starting_Text"] = "PanelStart", ["FinalScoreValue"] = "PanelComplete",
        ["My_FinalBest_Score_Text"] = "PanelComplete", ["My_Final_Best_Score"] = "PanelComplete",
        ["Good_Job_Text"] = "PanelComplete", ["Winner_Name_text"] = "Panel_Game_Complete",
        ["player1_name_score"] = "Panel_Game_Complete", ["player2_name_score"] = "Panel_Game_Complete",
        ["Complte_Score_P1"] = "Panel_Game_Complete", ["Complte_Score_P2"] = "Panel_Game_Complete",
        ["hitPointUI"] = "TargetUI", ["TargetUI"] = "GameUI", ["fade_img"] = "Canvas", ["FPS"] = "Canvas",
        ["sensivitySlider"] = "PanelPause",
    };

    // Objects in the world rather than on the canvas.
    static readonly HashSet<string> world = new HashSet<string>
    {
        "Envirnment1", "Envirnment2", "Envirnment3", "Envirnment0", "Target1", "Target2", "Target3",
        "Animatedtarget", "target_block", "loading",
    };

    // Panels and marks shown when the scene opens; the others start hidden.
    static readonly HashSet<string> shown = new HashSet<string>
    {
        "Canvas", "mainmanu", "RatePanel", "TargetUI", "arrowIcon", "Animatedtarget", "target_block", "pop_delta_hearts",
    };

    static Dictionary<string, GameObject> named;
    static Dictionary<string, string> sceneParents;
    static string mainPanel;

    static void Begin(string main, params string[] parents)
    {
        named = new Dictionary<string, GameObject>();
        sceneParents = new Dictionary<string, string>(panels);
        for (int i = 1; i < parents.Length; i++)
            sceneParents[parents[i]] = parents[0];
        mainPanel = main;
        RectTransform canvas = (RectTransform)Get("Canvas", null).transform;
        canvas.sizeDelta = new Vector2(1280f, 720f);
    }

    static void Menu()
    {
        Begin("mainmanu", "panelSettings", "sensivitySlider");
        DailyRewards rewards = World<DailyRewards>("DailyRewards");
        foreach (int coins in new[] { 100, 200, 300, 400, 500, 750, 1000 })
            rewards.rewards.Add(new Reward { unit = "coins", reward = coins });
        World<IO>("IO");
        World<MenuController>("MenuController");
        World<Main_Menu>("Main_Menu");
        World<Arrow_Purchase>("Arrow_Purchase");
    }

    /// <summary>
    /// A match scene: GameController and the mode's controller on one object, the bow at its
    /// spawn point, the target (its face a child of the stand) at the world's origin, height 6.
    /// </summary>
    static void Match<T>(Vector3 spawn, string introName, string intro, params string[] parents) where T : MonoBehaviour
    {
        Begin("GameUI", parents);
        ((Text)Get(introName, typeof(Text))).text = intro;
        Target stand = World<Target>("Target");
        stand.transform.position = new Vector3(0f, 6f, 0f);
        GameObject face = new GameObject("target");
        face.transform.parent = stand.transform;
        face.transform.localPosition = Vector3.zero;
        named["target"] = face;
        BoxCollider spawnCollider = World<BoxCollider>("spawnCollider");
        spawnCollider.transform.position = spawn;
        spawnCollider.size = new Vector3(0f, 2f, 4f);
        GameObject bow = new GameObject("shooter");
        named["shooter"] = bow;
        named["aimGuide"] = new GameObject("aimGuide");
        named["aimGuide"].transform.parent = bow.transform;
        World<SoundController>("SoundController");
        World<Camera>("Main Camera");
        Fill(named["Main Camera"].AddComponent<AdaptiveCamera>());
        World<GameController>("GameController");
        T controller = named["GameController"].AddComponent<T>();
        Fill(controller);
        Get("FPS", typeof(Text)).gameObject.AddComponent<HUDFPS>();
        World<Rotation>("Rotation");

        if (controller is ControllerDistance distance)
        {
            new GameObject("hearts", typeof(RectTransform), typeof(Text)).transform.parent = distance.pop_delta_hearts.transform;
            distance.startDistance = 10;
            stand.mode = 1;
        }
        if (controller is ControllerTimeAttack time)
        {
            time.gameSpeed = 5f;
            time.arrowLifeTime = 2f;
            time.ClockSound.clip = new AudioClip { name = "clock" };
        }
    }

    /// <summary>A new object in the world with the script T, its fields filled.</summary>
    static T World<T>(string name) where T : Component
    {
        var gameObject = new GameObject(name);
        named[name] = gameObject;
        T component = gameObject.AddComponent<T>();
        Fill(component);
        return component;
    }

    /// <summary>Fills each empty public field of a script with the scene's object of its name.</summary>
    static void Fill(Component component)
    {
        if (!(component is MonoBehaviour) || component.GetType().Assembly != typeof(GameController).Assembly)
            return;
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // The shooter makes its arrows.
            if (field.GetValue(component) != null || type.IsValueType || type == typeof(string) || type == typeof(Arrow))
                continue;
            if (type.IsArray || type == typeof(List<Image>))
            {
                Type element = type.IsArray ? type.GetElementType() : typeof(Image);
                var items = Array.CreateInstance(element, lengths[field.Name]);
                for (int i = 0; i < items.Length; i++)
                    items.SetValue(element == typeof(Color) ? new Color(1f, 1f - i * 0.2f, 0f) : Item(field.Name + i, element), i);
                field.SetValue(component, type.IsArray ? items : new List<Image>((Image[])items));
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                field.SetValue(component, Item(field.Name, type));
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                field.SetValue(component, Activator.CreateInstance(type));
            if (field.GetValue(component) is UnityEngine.Object asset && asset.name == null)
                asset.name = field.Name;
        }
    }

    static object Item(string name, Type type)
    {
        Component component = Get(name, type);
        return type == typeof(GameObject) ? (object)component.gameObject : component;
    }

    /// <summary>The scene's object of that name, made on first use, with a component of the type.</summary>
    static Component Get(string name, Type type)
    {
        name = aliases.TryGetValue(name, out string alias) ? alias : name;
        if (!named.TryGetValue(name, out GameObject gameObject))
        {
            bool ui = !world.Contains(name);
            gameObject = ui ? new GameObject(name, typeof(RectTransform), typeof(Transformer)) : new GameObject(name);
            named[name] = gameObject;
            bool graphic = type != null && type != typeof(GameObject);
            if (ui && name != "Canvas")
            {
                string parent = sceneParents.TryGetValue(name, out string p) ? p : graphic ? mainPanel : "Canvas";
                gameObject.transform.parent = Get(parent, null).transform;
            }
            gameObject.SetActive(graphic || shown.Contains(name));
        }
        if (type == null || type == typeof(GameObject))
            return gameObject.transform;
        Component component = gameObject.GetComponent(type);
        if (component == null)
        {
            component = gameObject.AddComponent(type);
            Fill(component);
        }
        return component;
    }
}
