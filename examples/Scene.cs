/*
 * Builds a playable level scene by hand, without the Unity editor. It clears the scene, registers
 * the cell and object prefabs and one material per Materials value in Resources, then creates the
 * TGame, memory panel and map objects. Next it fills the Interface fields with named sprites,
 * inactive dialog windows and a palette of command items. Finally it calls Start on Memory, Map
 * and Game in that order. The static fields expose the new components, and each Load replaces the
 * previous ones.
 */
using System;
using System.Reflection;
using GalbeVia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Часть Unity: сцена уровня и префабы с пустой графикой, затем Start скриптов
/// </summary>
public static class Scene
{
    public static Interface Ui;
    public static MemoryController Memory;
    public static TGame Game;
    public static CreateMap Map;

    public static void Load(int CountMemoryCells)
    {
        // Emptying the scene first lets every call build a fresh level, so objects left by an
        // earlier test cannot be found by name.
        GameObject.ClearScene();
        // No mouse button counts as pressed until a caller sets one, so a click left over from
        // earlier code does not reach the new cells.
        Input.mouseButtonDown = -1;
        // Prefabs must be in Resources before TGame.Start runs, because it loads "CellCommand" to
        // make the memory cells.
        LoadPrefabs();

        GameObject ObjectTGame = NewObject("TGame", null);
        Ui = ObjectTGame.AddComponent<Interface>();
        // This object is not stored in a field, so it can only be reached by name, as
        // GameObject.Find("FreeMemoryCellsText").
        NewObject("FreeMemoryCellsText", null).AddComponent<Text>();
        Memory = NewObject("MemoryPanel", null).AddComponent<MemoryController>();
        Map = NewObject("Map", null).AddComponent<CreateMap>();

        Ui.Memory = Memory;
        Ui.forIcon = NewSprite("ForIcon");
        Ui.whileIcon = NewSprite("WhileIcon");
        Ui.doWhileIcon = NewSprite("DoWhileIcon");
        Ui.ifIcon = NewSprite("IfIcon");
        Ui.ifElseIcon = NewSprite("IfElseIcon");
        Ui.funcIcon = NewSprite("FuncIcon");
        Ui.NullMemoryCellCommandSprite = NewSprite("NullCell");
        // A function palette item shows this "$1" sprite as its background.
        Ui.FuncCommandSprite = NewSprite("$1");
        Ui.forWindow = NewWindow("ForWindow", "InputParametrs");
        Ui.whileWindow = NewWindow("WhileWindow", "InputParametrs");
        Ui.ifWindow = NewWindow("IfWindow", "InputParametrs");
        // The extra slider holds the size of the else branch, next to the usual size slider and
        // the condition field.
        Ui.ifElseWindow = NewWindow("IfElseWindow", "InputParametrs", "CommandsAmountSliderELSE");
        Ui.funcWindow = NewWindow("FuncWindow");
        Ui.loopInfoPanel = NewObject("LoopInfoPanel", null);
        Ui.loopInfoPanel.AddComponent<Text>();
        // The panel stays hidden until the pointer enters a loop cell.
        Ui.loopInfoPanel.SetActive(false);

        // Палитра: команды "<имя>,<код>" со спрайтом по номеру команды, затем конструкции
        Ui.MemoryCommandsList = NewObject("MemoryCommandsList", null).transform;
        // Each command except cmdNone becomes an item named "<name>,<value-1>" with a sprite named
        // by its value. For example, cmdTurnLeft (2) gives the item "cmdTurnLeft,1" with sprite
        // "2".
        foreach (Commands command in Enum.GetValues(typeof(Commands)))
        {
            if (command != Commands.cmdNone)
            {
                NewPaletteItem(command + "," + ((int)command - 1), ((int)command).ToString());
            }
        }
        // Construct items use fixed codes after the comma. Callers match an item only on the text
        // before the comma.
        NewPaletteItem("For,100", "For");
        NewPaletteItem("While,101", "While");
        NewPaletteItem("If,103", "If");
        NewPaletteItem("IfElse,104", "IfElse");

        // Порядок выполнения скриптов: TGame после MemoryController
        Game = ObjectTGame.AddComponent<TGame>();
        // Start reads CountMemoryCells to decide how many cells to instantiate, so it must be set
        // before Start is invoked.
        Game.CountMemoryCells = CountMemoryCells;
        foreach (MonoBehaviour script in new MonoBehaviour[] { Memory, Map, Game })
        {
            // NonPublic is in the flags because TGame declares Start as private.
            script.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, null);
        }
    }

    /// <summary>
    /// Registers the prefabs. CellCommand has an Image and a CellController, plus a grey child
    /// "main" Image that starts with the NullCell sprite. Each other prefab carries one view
    /// component, and each material is named by the number of its Materials value.
    /// </summary>
    static void LoadPrefabs()
    {
        GameObject Cell = NewObject("CellCommand", null);
        Cell.AddComponent<Image>();
        Cell.AddComponent<CellController>();
        Image Main = NewObject("main", Cell.transform).AddComponent<Image>();
        Main.sprite = NewSprite("NullCell");
        Main.color = Color.grey;
        Resources.Add(Cell);
        NewPrefab<Renderer>("GameCube");
        NewPrefab<GHuman>("HumanPrefub");
        NewPrefab<GPiker>("CollectorBotPrefab");
        NewPrefab<GEnergyBot>("EnergyBot");
        NewPrefab<GScout>("Scout");
        NewPrefab<GSwitch>("Switch");
        NewPrefab<GResource>("Crystals");
        NewPrefab<GBarrier>("Barrier");
        NewPrefab<GTeleport>("Teleporter");
        NewPrefab<GTurret>("Turret");
        NewPrefab<GLamp>("Lamp");
        foreach (int material in Enum.GetValues(typeof(Materials)))
        {
            // The materials are named "0" and "1", so a matStone block's renderer shows the
            // material name "1".
            Resources.Add(new Material { name = material.ToString() });
        }
    }

    /// <summary>
    /// Each prefab is a root object holding just one component of type T, stored in Resources under
    /// its name.
    /// </summary>
    static void NewPrefab<T>(string Name) where T : Component, new()
    {
        GameObject Prefab = NewObject(Name, null);
        Prefab.AddComponent<T>();
        Resources.Add(Prefab);
    }

    /// <summary>
    /// A null Parent leaves the object at the root of the scene.
    /// </summary>
    static GameObject NewObject(string Name, Transform Parent)
    {
        GameObject Object = new GameObject();
        Object.name = Name;
        Object.transform.SetParent(Parent);
        return Object;
    }

    static Sprite NewSprite(string Name)
    {
        return new Sprite { name = Name };
    }

    // Окно: первый потомок держит ползунки и поле ввода
    static GameObject NewWindow(string Name, params string[] Fields)
    {
        // Every window begins with a "CommandsAmountSlider". Each extra field named
        // "InputParametrs" becomes an InputField, and any other name becomes another Slider. The
        // window is returned inactive.
        GameObject Window = NewObject(Name, null);
        GameObject Panel = NewObject("Panel", Window.transform);
        NewObject("CommandsAmountSlider", Panel.transform).AddComponent<Slider>();
        foreach (string Field in Fields)
        {
            if (Field == "InputParametrs")
            {
                NewObject(Field, Panel.transform).AddComponent<InputField>();
            }
            else
            {
                NewObject(Field, Panel.transform).AddComponent<Slider>();
            }
        }
        Window.SetActive(false);
        return Window;
    }

    /// <summary>
    /// Ui.MemoryCommandsList must be set before this is called, because each item is parented to
    /// it. The item's "Background" child gets a sprite named NameSprite.
    /// </summary>
    static void NewPaletteItem(string Name, string NameSprite)
    {
        GameObject Item = NewObject(Name, Ui.MemoryCommandsList);
        NewObject("Background", Item.transform).AddComponent<Image>().sprite = NewSprite(NameSprite);
    }
}
