/*
 * Runs the game from text instead of the Unity editor. It sets the data folder to the working
 * directory and loads the scene whose number is the first argument, or 12 when there is none. It
 * then reads standard input line by line, splits each line into at most four words and passes them
 * to Do. Do turns them into a click, a hover, a palette choice, a dialog edit or confirm, a mode
 * switch or a parse report on the scene's Interface and MemoryController. After every line,
 * whether it worked or threw, Show prints the screen, so the output reads as a transcript.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Пример: загружает сцену, как Unity, и превращает строки ввода в действия пользователя.
/// После каждой строки печатает, что показывает экран.
/// </summary>
public static class Example
{
    public static void Main(string[] args)
    {
        Application.dataPath = Environment.CurrentDirectory;
        Scene.Load(args.Length > 0 ? int.Parse(args[0]) : 12);
        Show();
        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            // At most four parts, so the fourth keeps its spaces: "set if InputParametrs x > 3"
            // gives Words[3] = "x > 3".
            string[] Words = Line.Trim().Split(' ', 4);
            // Blank lines and lines starting with # are skipped with no echo and no screen print.
            if (Words[0] == "" || Words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + Line.Trim());
            try
            {
                Do(Words);
            }
            catch (Exception e)
            {
                // Как Unity: исключение в логе, игра идет дальше
                UnityEngine.Debug.Log(e);
                Console.WriteLine("исключение: " + e.Message);
            }
            // Reset after every line, so the button from one click is not seen by the next line's
            // enter or exit.
            Input.mouseButtonDown = -1;
            Show();
        }
    }

    static void Do(string[] Words)
    {
        switch (Words[0])
        {
            case "click":
            case "rclick":
                // Set before OnClick so the cell can read the button through
                // Input.GetMouseButtonDown: 0 for click, 1 for rclick.
                Input.mouseButtonDown = Words[0] == "click" ? 0 : 1;
                Cell(Words[1]).OnClick();
                break;
            case "enter":
                Cell(Words[1]).OnEnter();
                break;
            case "exit":
                Cell(Words[1]).OnExit();
                break;
            case "palette":
                foreach (Transform Item in Scene.Ui.MemoryCommandsList)
                {
                    // Every entry whose name part before the comma matches is chosen in turn, so
                    // with duplicates the last one wins; "palette f0" picks the entry named
                    // "f0,0".
                    if (Item.name.Split(',')[0] == Words[1])
                    {
                        Scene.Ui.ChooseCommand(Item);
                    }
                }
                break;
            case "set":
                // The field must be a direct child, with exactly this name, of the dialog's first
                // child.
                Transform Field = Window(Words[1]).transform.GetChild(0).FindChild(Words[2]);
                if (Field.GetComponent<Slider>())
                {
                    // Invariant culture, so "2.5" parses the same under any system locale; a
                    // slider line needs the fourth word.
                    Field.GetComponent<Slider>().value = float.Parse(Words[3], CultureInfo.InvariantCulture);
                }
                else
                {
                    // With no fourth word the input field is emptied.
                    Field.GetComponent<InputField>().text = Words.Length > 3 ? Words[3] : "";
                }
                break;
            case "function":
                Scene.Memory.AddFunction();
                break;
            case "ok":
                // The method name is "Ok" plus the word, with case ignored, so "ok ifelse" calls
                // OkIfElse; an unknown word makes GetMethod return null, the Invoke throws, and
                // Main reports it.
                typeof(Interface).GetMethod("Ok" + Words[1], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).Invoke(Scene.Ui, null);
                break;
            case "mode":
                Scene.Ui.ChooseMemoryMode(int.Parse(Words[1]));
                break;
            case "parse":
                Console.WriteLine("Parse: " + Scene.Memory.Parse());
                // Carriage returns are removed so the multi-line report prints with plain line
                // breaks.
                Console.WriteLine("ParseCommandShow:\n" + Scene.Memory.ParseCommandShow(Words[1]).Replace("\r", ""));
                Console.WriteLine("CheckStart: " + Scene.Memory.CheckStart());
                break;
            default:
                Console.WriteLine("неизвестная строка");
                break;
        }
    }

    static CellController Cell(string Index)
    {
        // The index is the cell's place in the memory row, as Show prints it.
        return Scene.Memory.GetCellControllerIndex(int.Parse(Index));
    }

    static GameObject Window(string Name)
    {
        // "Window" is appended and case is ignored, so "for" reads the forWindow field; an unknown
        // name leaves GetField with null and the call throws.
        return (GameObject)typeof(Interface).GetField(Name + "Window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).GetValue(Scene.Ui);
    }

    // Экран: метка свободных ячеек, описание цикла, открытое окно, ряд памяти
    static void Show()
    {
        // The label is looked up by name among active scene objects.
        Console.WriteLine(GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text);
        if (Scene.Ui.loopInfoPanel.activeSelf)
        {
            Console.WriteLine("Описание: " + Scene.Ui.loopInfoPanel.GetComponent<Text>().text);
        }
        foreach (string Name in new string[] { "For", "While", "If", "IfElse", "Func" })
        {
            GameObject Dialog = Window(Name);
            if (Dialog.activeSelf)
            {
                string Text = "Окно " + Name + ":";
                foreach (Transform Field in Dialog.transform.GetChild(0))
                {
                    Slider Slider = Field.GetComponent<Slider>();
                    // Each child of the dialog's panel prints as name=value/max for a slider, or
                    // name="text" for an input field.
                    Text += " " + Field.name + "=" + (Slider ? Slider.value + "/" + Slider.maxValue : "\"" + Field.GetComponent<InputField>().text + "\"");
                }
                Console.WriteLine(Text);
            }
        }
        string Row = "Память:";
        foreach (Transform CellTransform in Scene.Memory.transform)
        {
            CellController Cell = CellTransform.GetComponent<CellController>();
            Row += " [" + CellTransform.GetSiblingIndex() + " " + Cell.CurrentCellType;
            if (Cell.CurrentCellType == CellController.CellType.icon)
            {
                // An icon cell finds its design through the index of its last accessory in
                // ListDictionaryDesigns.
                MemoryController.DictionaryDesigns Design = Scene.Memory.ListDictionaryDesigns[Cell.GetIndexLastAccessories];
                Row += " " + Design.type + (Design.parametrs != "" ? "(" + Design.parametrs + ")" : "");
            }
            else if (Cell.CurrentCellType == CellController.CellType.command)
            {
                Row += " " + Cell.ParamsCommand;
            }
            // Accessory indices are joined with dots, and one that closes a design gets "}":
            // indices 0 and 2, with the second closing, print as <0.2}>.
            Row += " <" + string.Join(".", Cell.ListAccessories.ConvertAll(x => x.Index + (x.IsEnd ? "}" : ""))) + ">]";
        }
        Console.WriteLine(Row);
    }
}
