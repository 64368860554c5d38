/*
 * Handles the memory panel: palette choice, memory mode, and the For, While, If, IfElse and
 * function dialogs. ChooseCommand remembers the chosen palette sprite and stores that command's
 * code for the current player in CurrentSost. Each Ok method reads its dialog, whose first child
 * holds named sliders and an InputParametrs field. It then asks Memory to add the design at
 * EndIndexFunction and hides every dialog. OkFunc also adds a palette entry that calls the new
 * function, which can then be chosen like any other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Интерфейс панели памяти: палитра команд, режимы, окна циклов, условий и функций
/// </summary>
public class Interface : MonoBehaviour
{
    public int CurMemoryMode; // 3 - режим удаления
    public Sprite forIcon, whileIcon, doWhileIcon, ifIcon, ifElseIcon, funcIcon, NullMemoryCellCommandSprite;
    public Sprite FuncCommandSprite; // спрайт "$1" - вызов функции
    public GameObject forWindow, whileWindow, ifWindow, ifElseWindow, funcWindow;
    public GameObject loopInfoPanel; // панель описания цикла (Text)
    public Transform MemoryCommandsList; // палитра: "<имя>,<номер>" с дочерним "Background"
    public MemoryController Memory;
    public Sprite CurMemoryCommand;
    /// <summary>
    /// Null until ChooseCommand runs; GetChoosedCommandSprite returns it as it is.
    /// </summary>
    Image ChoosedCommandSprite;
    Sost CurrentSost = new Sost();

    /// <summary>
    /// Текущее состояние: выбранная команда каждого игрока
    /// </summary>
    public class Sost
    {
        public int IndexCurrentPlayer = 0;
        /// <summary>
        /// Holds one entry, for player 0; ChooseCommand writes at IndexCurrentPlayer, so that index
        /// must already exist in this list.
        /// </summary>
        public List<int> SelectCommand = new List<int> { 0 };
    }

    public Sost GetCurrentSost()
    {
        return CurrentSost;
    }

    public Image GetChoosedCommandSprite()
    {
        return ChoosedCommandSprite;
    }

    // Выбор команды в палитре: код - номер в имени
    public void ChooseCommand(Transform Command)
    {
        // The palette entry needs a direct child named Background that has an Image.
        ChoosedCommandSprite = Command.FindChild("Background").GetComponent<Image>();
        CurMemoryCommand = ChoosedCommandSprite.sprite;
        // The code is the second comma-separated part of the name: "f2,2" gives 2, and a name with
        // no comma throws.
        CurrentSost.SelectCommand[CurrentSost.IndexCurrentPlayer] = int.Parse(Command.name.Split(',')[1]);
    }

    public void ChooseMemoryMode(int Mode)
    {
        CurMemoryMode = Mode;
    }

    public void HiddenAllLoopWindow()
    {
        forWindow.SetActive(false);
        whileWindow.SetActive(false);
        ifWindow.SetActive(false);
        ifElseWindow.SetActive(false);
        funcWindow.SetActive(false);
    }

    public void ShowLoopInfo(string Message)
    {
        loopInfoPanel.SetActive(true);
        loopInfoPanel.GetComponent<Text>().text = Message;
    }

    public void HiddenLoopInfo()
    {
        loopInfoPanel.SetActive(false);
    }

    int GetSliderValue(GameObject Window, string NameSlider = "CommandsAmountSlider")
    {
        // The float value is truncated: 2.7 gives 2.
        return (int)Window.transform.GetChild(0).FindChild(NameSlider).GetComponent<Slider>().value;
    }

    // Конструкция окна: размер с ползунка, кол-во повторений или условие "Объект.Свойство[.Под] оп значение" из поля ввода
    void AddDesign(MemoryController.TypeDesigns Type, GameObject Window)
    {
        // The design goes at Memory.EndIndexFunction, sized by the dialog's CommandsAmountSlider,
        // with the InputParametrs text as its parameters.
        Memory.Add(Type, Memory.EndIndexFunction, GetSliderValue(Window), Window.transform.GetChild(0).FindChild("InputParametrs").GetComponent<InputField>().text);
    }

    public void OkFor()
    {
        AddDesign(MemoryController.TypeDesigns.For, forWindow);
        HiddenAllLoopWindow();
    }

    public void OkWhile()
    {
        AddDesign(MemoryController.TypeDesigns.While, whileWindow);
        HiddenAllLoopWindow();
    }

    public void OkIf()
    {
        AddDesign(MemoryController.TypeDesigns.If, ifWindow);
        HiddenAllLoopWindow();
    }

    // If, а сразу за его телом Else
    public void OkIfElse()
    {
        // Read before adding, because AddDesign places the If at this index; it is then used to
        // mark the If and to find the end of its body.
        int IndexIf = Memory.EndIndexFunction;
        AddDesign(MemoryController.TypeDesigns.If, ifElseWindow);
        Memory.GetCellControllerIndex(IndexIf).Is_IfElse = true;
        // The Else goes just after the If body's last cell, sized by the separate
        // CommandsAmountSliderELSE slider, and takes no text from the input field.
        Memory.Add(MemoryController.TypeDesigns.Else, Memory.GetEndIndexBody(IndexIf) + 1, GetSliderValue(ifElseWindow, "CommandsAmountSliderELSE"));
        HiddenAllLoopWindow();
    }

    // Функция и команда ее вызова в палитре
    public void OkFunc()
    {
        // Read before Add, so it is the function count before this one: with two functions
        // already, the entry is named "f2,2" and its colour is looked up under "2".
        string NumberFunction = Memory.CountFunction.ToString();
        Memory.Add(MemoryController.TypeDesigns.Function, Memory.EndIndexFunction, GetSliderValue(funcWindow));
        GameObject CallCommand = new GameObject();
        CallCommand.name = "f" + NumberFunction + "," + NumberFunction;
        // Added at the end of the palette, so ChooseCommand, and Example's palette command, can
        // pick it like the built-in entries.
        CallCommand.transform.SetParent(MemoryCommandsList);
        GameObject Background = new GameObject();
        Background.name = "Background";
        Background.transform.SetParent(CallCommand.transform);
        Background.AddComponent<Image>().sprite = FuncCommandSprite;
        Background.GetComponent<Image>().color = Memory.SearchElementListDict(MemoryController.TypeDesigns.Function, NumberFunction).color;
        HiddenAllLoopWindow();
    }
}
