/*
 * Drives the memory panel of the example scene the way the UI would. It picks palette items,
 * clicks cells with a mouse button set in Input, fills dialog sliders and fields, and presses Ok.
 * Row renders the panel as "type:depth" per cell, and Label reads the free-space text. The tests
 * cover function and construct dialogs, delete mode, resizing loop bodies, loop info, the two
 * Parse outputs and CheckStart. The scene is shared static state, so parallel test runs are turned
 * off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Сцена движка общая: тесты идут по одному
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Панель памяти через сцену примера, как ее собирает Unity
public class MemoryPanelTests
{
    static CellController Cell(int Index)
    {
        return Scene.Memory.GetCellControllerIndex(Index);
    }

    static void Click(int Index, int Button = 0)
    {
        // The button counts as pressed only during this one OnClick, then goes back to -1.
        Input.mouseButtonDown = Button;
        Cell(Index).OnClick();
        Input.mouseButtonDown = -1;
    }

    static void Choose(string Name)
    {
        foreach (Transform Item in Scene.Ui.MemoryCommandsList)
        {
            // Only the text before the comma is compared, so "cmdForward" matches the item
            // "cmdForward,0" and "f1" matches "f1,1".
            if (Item.name.Split(',')[0] == Name)
            {
                Scene.Ui.ChooseCommand(Item);
            }
        }
    }

    static T Field<T>(GameObject Window, string Name)
    {
        // Dialog fields live under the window's first child, the Panel.
        return Window.transform.GetChild(0).FindChild(Name).GetComponent<T>();
    }

    static void AddFunction(int Size)
    {
        // AddFunction only opens the dialog. The function is made when OkFunc reads the size
        // slider.
        Scene.Memory.AddFunction();
        Field<Slider>(Scene.Ui.funcWindow, "CommandsAmountSlider").value = Size;
        Scene.Ui.OkFunc();
    }

    /// <summary>
    /// Clicking a cell after choosing a construct opens its dialog. The size and parameters are
    /// filled in before the Ok callback reads them.
    /// </summary>
    static void AddDesign(string Palette, int Index, GameObject Window, int Size, string Parametrs, Action Ok)
    {
        Choose(Palette);
        Click(Index);
        Field<Slider>(Window, "CommandsAmountSlider").value = Size;
        Field<InputField>(Window, "InputParametrs").text = Parametrs;
        Ok();
    }

    static void AddCommand(string Palette, int Index)
    {
        Choose(Palette);
        Click(Index);
    }

    // Ряд памяти: ячейка "тип:глубина"
    static string Row()
    {
        List<string> Cells = new List<string>();
        foreach (Transform CellTransform in Scene.Memory.transform)
        {
            CellController Cell = CellTransform.GetComponent<CellController>();
            // Free cells show "_", command cells their ParamsCommand, and construct icons
            // "type(params)" taken from the design they belong to. Depth is the length of
            // ListAccessories, e.g. "For(3):3".
            string Text = Cell.CurrentCellType == CellController.CellType.free ? "_" : Cell.ParamsCommand;
            if (Cell.CurrentCellType == CellController.CellType.icon)
            {
                MemoryController.DictionaryDesigns Design = Scene.Memory.ListDictionaryDesigns[Cell.GetIndexLastAccessories];
                Text = Design.type + "(" + Design.parametrs + ")";
            }
            Cells.Add(Text + ":" + Cell.ListAccessories.Count);
        }
        return string.Join(" ", Cells);
    }

    static string Label()
    {
        return GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text;
    }

    // main: Forward, For(3){TurnLeft}, If-Else{Pick}{Use}, вызов f1; f1: TurnRight
    static void BuildProgram()
    {
        // Twelve cells: function 0 takes 7 of them, and function f1 is added later with 2.
        Scene.Load(12);
        AddFunction(7);
        AddCommand("cmdForward", 1);
        AddDesign("For", 2, Scene.Ui.forWindow, 1, "3", Scene.Ui.OkFor);
        AddCommand("cmdTurnLeft", 3);
        // The else size is set before AddDesign, because OkIfElse reads it when the dialog is
        // confirmed.
        Field<Slider>(Scene.Ui.ifElseWindow, "CommandsAmountSliderELSE").value = 1;
        AddDesign("IfElse", 4, Scene.Ui.ifElseWindow, 1, "Bot.Заряд > 5", Scene.Ui.OkIfElse);
        AddCommand("cmdPick", 5);
        AddCommand("cmdUse", 7);
        AddFunction(2);
        AddCommand("cmdTurnRight", 12);
        // The call to f1 needs f1's palette item, which the second AddFunction creates.
        AddCommand("f1", 8);
    }

    [Fact]
    public void StartMakesFreeCellsAndLabel()
    {
        Scene.Load(5);

        // Every fresh cell is free with depth 1, and the label shows all 5 cells as free.
        Assert.Equal("_:1 _:1 _:1 _:1 _:1", Row());
        Assert.Equal("Доступно места: 5", Label());
        Assert.Equal(5, Scene.Memory.free_cell_amount);
    }

    [Fact]
    public void FunctionAddedThroughDialogWithPaletteItem()
    {
        Scene.Load(6);
        Scene.Memory.AddFunction();
        Assert.True(Scene.Ui.funcWindow.activeSelf);
        // The size slider can go up to the number of free cells, 6 here.
        Assert.Equal(6, Field<Slider>(Scene.Ui.funcWindow, "CommandsAmountSlider").maxValue);

        Field<Slider>(Scene.Ui.funcWindow, "CommandsAmountSlider").value = 3;
        Scene.Ui.OkFunc();
        AddFunction(2);

        Assert.False(Scene.Ui.funcWindow.activeSelf);
        // Functions of 3 and 2 cells leave 1 free. Each begins with a "Function(n)" header, and
        // its cells have depth 2.
        Assert.Equal("Function(0):2 _:2 _:2 _:2 Function(1):2 _:2 _:2 _:1", Row());
        Assert.Equal("Доступно места: 1", Label());
        Image Background = Scene.Ui.MemoryCommandsList.FindChild("f1,1").FindChild("Background").GetComponent<Image>();
        Assert.Equal("$1", Background.sprite.name);
        // The f1 palette item uses the "$1" sprite and the color of cell 4, the header of function
        // 1.
        Assert.Equal(Cell(4).GetComponent<Image>().color, Background.color);
    }

    [Fact]
    public void CommandGoesIntoFunctionOnlyInsideItWhileNoProgramRuns()
    {
        Scene.Load(6);
        AddFunction(3);
        string Before = Row();

        // Cell 5 lies outside the 3-cell function, so the command is ignored.
        AddCommand("cmdForward", 5);
        Assert.Equal(Before, Row());

        // While BeginStep is set a program is running and the panel does not change.
        Scene.Game.BeginStep = true;
        AddCommand("cmdTurnLeft", 2);
        Assert.Equal(Before, Row());

        Scene.Game.BeginStep = false;
        AddCommand("cmdTurnLeft", 2);
        Assert.Equal("Function(0):2 _:2 2:2 _:2 _:1 _:1 _:1", Row());
        // The cell's main sprite is named by the command's number: cmdTurnLeft is 2.
        Assert.Equal("2", Cell(2).transform.FindChild("main").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void DesignsAddedThroughTheirDialogs()
    {
        Scene.Load(12);
        AddFunction(10);
        AddDesign("For", 1, Scene.Ui.forWindow, 1, "3", Scene.Ui.OkFor);
        AddDesign("While", 3, Scene.Ui.whileWindow, 1, "Bot.Здоровье < 2", Scene.Ui.OkWhile);
        AddDesign("If", 5, Scene.Ui.ifWindow, 1, "Bot.Кристалы = 1", Scene.Ui.OkIf);
        Field<Slider>(Scene.Ui.ifElseWindow, "CommandsAmountSliderELSE").value = 2;
        AddDesign("IfElse", 7, Scene.Ui.ifElseWindow, 1, "Bot.Заряд > 5", Scene.Ui.OkIfElse);

        // If-Else with an else size of 2 adds an "If" header and an "Else()" header. Only the If
        // header has Is_IfElse set.
        Assert.Equal("Function(0):2 For(3):3 _:3 While(Bot.Здоровье < 2):3 _:3 If(Bot.Кристалы = 1):3 _:3 "
            + "If(Bot.Заряд > 5):3 _:3 Else():3 _:3 _:3 _:2 _:2 _:2 _:2 _:1 _:1", Row());
        Assert.True(Cell(7).Is_IfElse);
        Assert.False(Cell(5).Is_IfElse);
        Assert.False(Scene.Ui.ifElseWindow.activeSelf);
    }

    [Fact]
    public void DeleteModeRemovesCommandLoopAndFunctionWithItsCalls()
    {
        BuildProgram();
        Scene.Ui.ChooseMemoryMode(3);

        // In delete mode, clicking cell 1 removes the command and clicking cell 2 removes the For
        // with its body. Afterwards the If-Else block starts at cell 3.
        Click(1);
        Click(2);
        Assert.Equal("Function(0):2 _:2 _:2 If(Bot.Заряд > 5):3 4:3 Else():3 5:3 $1:2 _:2 _:2 Function(1):2 3:2 _:2 _:1 _:1 _:1", Row());

        // Deleting function 1's header removes its cells, the "$1" call in main and the f1 palette
        // item, and the label shows 5 free cells.
        Click(10);
        Assert.Equal("Function(0):2 _:2 _:2 If(Bot.Заряд > 5):3 4:3 Else():3 5:3 _:2 _:2 _:2 _:1 _:1 _:1 _:1 _:1", Row());
        Assert.Null(Scene.Ui.MemoryCommandsList.FindChild("f1,1"));
        Assert.Equal("Доступно места: 5", Label());

        Click(0);
        // Clicking function 0's header leaves its header in place.
        Assert.Equal("Function(0)", Row().Split(':')[0]);
    }

    [Fact]
    public void BodyGrowsOnRightClickAndShrinksOnLeftClick()
    {
        Scene.Load(8);
        AddFunction(5);
        AddDesign("For", 1, Scene.Ui.forWindow, 1, "2", Scene.Ui.OkFor);
        // The design index is saved so its size can be checked after each resize.
        int Design = Cell(1).GetIndexLastAccessories;

        // A right click (button 1) adds a cell to the body and a left click takes one away, with
        // the design size following.
        Click(1, 1);
        Assert.Equal("Function(0):2 For(2):3 _:3 _:3 _:2 _:2 _:2 _:1 _:1 _:1", Row());
        Assert.Equal(2, Scene.Memory.ListDictionaryDesigns[Design].size);

        Click(1, 0);
        Assert.Equal("Function(0):2 For(2):3 _:3 _:2 _:2 _:2 _:2 _:1 _:1 _:1", Row());
        Assert.Equal(1, Scene.Memory.ListDictionaryDesigns[Design].size);

        // тело кончается вложенным While на 2 ячейки: обе освобожденные ячейки уходят в функцию
        Click(1, 1);
        Click(1, 1);
        AddDesign("While", 3, Scene.Ui.whileWindow, 2, "Bot.Заряд > 5", Scene.Ui.OkWhile);
        Click(1, 0);
        Assert.Equal("Function(0):2 For(2):3 _:3 _:2 _:2 _:2 _:2 _:1 _:1 _:1", Row());
        Assert.Equal(1, Scene.Memory.ListDictionaryDesigns[Design].size);
    }

    [Fact]
    public void LoopInfoShownOnEnterHiddenOnExitNotInDeleteMode()
    {
        Scene.Load(6);
        AddFunction(4);
        AddDesign("For", 1, Scene.Ui.forWindow, 1, "3", Scene.Ui.OkFor);

        Cell(1).OnEnter();
        Assert.True(Scene.Ui.loopInfoPanel.activeSelf);
        // Entering a For cell shows its repeat count. Leaving the cell hides it, and in delete
        // mode entering shows nothing.
        Assert.Equal("Кол-во повторений: 3", Scene.Ui.loopInfoPanel.GetComponent<Text>().text);
        Cell(1).OnExit();
        Assert.False(Scene.Ui.loopInfoPanel.activeSelf);

        Scene.Ui.ChooseMemoryMode(3);
        Cell(1).OnEnter();
        Assert.False(Scene.Ui.loopInfoPanel.activeSelf);
    }

    [Fact]
    public void ParseShowsProgramWithCallLoopAndCondition()
    {
        BuildProgram();

        // Parse gives the compact form of the program, in which the condition text appears as
        // "Bot.charge>5". ParseCommandShow gives an indented listing with CRLF line ends, with
        // every function name prefixed by the bot name.
        Assert.Equal("0(1,{0'3'2},[Bot.charge>5'4'5],$1);1(3)", Scene.Memory.Parse());
        Assert.Equal("Bot.main{\r\n\tcmdForward\r\n\tfor(3){\r\n\t\tcmdTurnLeft\r\n\t}\r\n\tif(Bot.Заряд > 5){\r\n\t\tcmdPick\r\n\t}"
            + "\r\n\telse{\r\n\t\tcmdUse\r\n\t}\r\n\tBot.f1\r\n}\r\nBot.f1{\r\n\tcmdTurnRight\r\n}", Scene.Memory.ParseCommandShow("Bot"));
    }

    [Fact]
    public void CheckStartNeedsCommandInMain()
    {
        Scene.Load(6);
        AddFunction(2);
        AddFunction(2);
        AddCommand("cmdForward", 4);
        // A command only inside the second function is not enough: CheckStart becomes true once
        // main has one.
        Assert.False(Scene.Memory.CheckStart());

        AddCommand("cmdForward", 2);
        Assert.True(Scene.Memory.CheckStart());
    }
}
