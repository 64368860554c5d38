/*
 * Handles one cell of a memory strip in the UI: each cell keeps an ordered list of markers (an
 * index plus an end flag), which the range methods pop, peek, replace and extend. The click and
 * hover handlers take the cell's sibling position as curIndex. They pass it, together with the
 * last marker's index, to the parent's MemoryController, which adds, deletes, grows or shrinks
 * constructs. Interface supplies the current mode, the selected command and the pop-up windows.
 * Initial must run before any handler, because it sets interfaceController and the marker list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GalbeVia;

public class CellController : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Initial; OnExit, OnEnter, AddCell and OnClick all dereference it.
    /// </summary>
    private Interface interfaceController;
    
    public CellType CurrentCellType;//Тип ячейки
    /// <summary>
    /// Used as a stack: Push appends, PopRange trims from a position to the end, and
    /// GetIndexLastAccessories reads the top.
    /// </summary>
    public List<Accessories> ListAccessories; //Список маркеров, где обьект был задействован	
	public string ParamsCommand;
	public bool Is_IfElse = false;

    public void Start() {
    }

    /// <summary>
    /// Инициализация при создании
    /// </summary>
    public void Initial()
    {
		interfaceController = GameObject.Find("TGame").GetComponent<Interface>();
        CurrentCellType = CellType.free;
        ListAccessories = new List<Accessories>();
        // The seed entry with Index 0 keeps the list non-empty, so GetIndexLastAccessories works
        // on a fresh cell; AddCell does nothing while exactly this one entry is present.
        ListAccessories.Add(new Accessories(0));
        ParamsCommand = string.Empty; //интерполяция параметров команды для интерпретатора
    }
    /// <summary>
    /// Изьятие данных из уникальных маркеров.
    /// Совместить вызов с маркером цикла.
    /// </summary>
    /// <param name="NestingLevel">Уровень вложенности</param>
    /// <returns>Список оставшихся индексов. </returns>
    public List<int> PopRange(int NestingLevel = 1)
    {
        // Converts the 1-based level to a 0-based start. With 4 entries and NestingLevel 2, start
        // is 1, entries 1–3 are returned and only entry 0 stays. NestingLevel 1 empties the list,
        // and NestingLevel 0 makes GetRange throw ArgumentOutOfRangeException.
        NestingLevel--; //оффсет
        var Result = ListAccessories.GetRange(NestingLevel, ListAccessories.Count - NestingLevel);
        List<int> NewArray = new List<int>();
        foreach(var item in Result)
        {
            NewArray.Add(item.Index);
        }
        // The indexes were already copied into NewArray, so removing the same span does not affect
        // the returned list.
        this.ListAccessories.RemoveRange(NestingLevel, ListAccessories.Count - NestingLevel);
        return NewArray;//возврат нужных данных
    }

    public List<Accessories> PeekRange(int NestingLevel)
    {
        // Unlike PopRange there is no offset: it takes the first NestingLevel entries. The list is
        // new, but the Accessories objects are the same ones this cell holds, so editing them
        // edits the cell.
        var Result = new List<Accessories>(this.ListAccessories.GetRange(0, NestingLevel));
        return Result;
    }

    public List<int> PeekRangeIndexs(int NestingLevel)
    {
        List<int> NewArray = new List<int>();
        // Uses the same start as PopRange and returns the indexes PopRange would return, but
        // leaves the list untouched; with 4 entries and level 2 it yields the indexes of entries
        // 1, 2 and 3.
        for (int i = NestingLevel - 1; i < ListAccessories.Count; i++)
        {
            NewArray.Add(ListAccessories[i].Index);
        }
        return NewArray;//возврат нужных данных
    }

    /// <summary>
    /// Изменение маркера.
    /// Вызывать при вставках и дальнейших перестановок между обьектами
    /// </summary>
    /// <param name="targetArray">Список</param>
    public void PushRange(List<Accessories> targetArray)
    {
        // Replaces the whole list. The copy protects against later changes to the caller's list,
        // but the element objects stay shared.
        ListAccessories.Clear();
        var Result = new List<Accessories>(targetArray);
        ListAccessories.AddRange(Result);
    }

    /// <summary>
    /// Добавление последнего пришедшего уникального индекса
    /// </summary>
    public void Push(int Index, bool IsEnd = false)
    {
        // Duplicates are allowed; the new entry becomes what GetIndexLastAccessories returns.
        ListAccessories.Add(new Accessories(Index, IsEnd));
    }

    /// <summary>
    /// Наличие индекса в листе
    /// </summary>
    public bool IsIndexOf(params int[] targetIndex)
    {
        // True if any marker matches any argument, for example markers 0 and 5 checked with (3,
        // 5); with no arguments the result is false.
        List<int> param = new List<int>(targetIndex);
       var Result = false;
       foreach(var indice in ListAccessories)
       {
           if(param.IndexOf(indice.Index) != -1)
           {
               Result = true;
               break;
           }
       }
       return Result;
    }

    public int GetIndexObject
    {
        get
        {
            // The same sibling position the handlers use as curIndex when calling the parent.
            return gameObject.transform.GetSiblingIndex();
        }
    }

    public int GetIndexLastAccessories
    {
        get
        {
            // Throws when the list is empty, for example after PopRange(1).
            return ListAccessories[ListAccessories.Count-1].Index;
        }
    }
    /// <summary>
    /// Изменение объекта маркера
    /// </summary>
    public void SetAccessoriesIndex(Accessories NewResult)
    {
        // Only the first entry with a matching Index is replaced, by the passed object itself;
        // without a match nothing changes.
        for(int i = 0; i < ListAccessories.Count; i++)
        {
            if(ListAccessories[i].Index == NewResult.Index)
            {
                ListAccessories[i] = NewResult;
                break;
            }
        }
    }

    public class Accessories
    {
        public int Index;
        public bool IsEnd;

        public Accessories(int index = 0, bool isEnd = false)
        {
            Index = index;
            IsEnd = isEnd;
        }
    }

    public void OnExit()
    {
        
        // Mirrors OnEnter's condition, so the info panel is hidden only where it could have been
        // shown; OnClick treats mode 3 as delete mode.
        if (CurrentCellType == CellType.icon && interfaceController.CurMemoryMode!=3)
        {
			interfaceController.HiddenLoopInfo();
        }
    }

    public void OnEnter()
    {
        
        if (CurrentCellType == CellType.icon)
        {
            
            // The last marker's index is the key into the parent's construct list. Only If, For
            // and While build text; any other type still calls ShowLoopInfo, with an empty
            // message.
            var targetParent = transform.parent.GetComponent<MemoryController>();
            var indexLastAccessories = this.GetIndexLastAccessories;
            var listCommand = targetParent.ListDictionaryDesigns[indexLastAccessories];
            var Type = listCommand.type;
            var Message = string.Empty;
            switch (Type)
            {
                case MemoryController.TypeDesigns.If:
                    Message += "Условие if: " + listCommand.parametrs;
                break;
                case MemoryController.TypeDesigns.For:
                    Message += "Кол-во повторений: " + listCommand.parametrs;
                break;
                case MemoryController.TypeDesigns.While:
                    Message += "Условие While: " + listCommand.parametrs;
                break;	
           
            }

			if (interfaceController.CurMemoryMode != 3) {
				interfaceController.ShowLoopInfo (Message);
			}

        }
    }

    public void Increase()
    {
        var curIndex = transform.GetSiblingIndex();
        var targetParent = transform.parent.GetComponent<MemoryController>();

        var indexLastAccessories = this.GetIndexLastAccessories;
        var listCommand = targetParent.ListDictionaryDesigns[indexLastAccessories];
        var Type = listCommand.type;
        // Function constructs take their own path and return after at most one IncreaseFunct by 1.
        // Other constructs try GetAddIndexBody with false first, then with true, and apply only
        // the first positive one.
        var isFunct = Type == MemoryController.TypeDesigns.Function;
        if(isFunct)
        {
            if(targetParent.GetAddIndexBody(curIndex, isFunct) > 0)
            {
                targetParent.IncreaseFunct(curIndex, 1, isFunct);
            }
            return;
        }
        else
        {
            if (targetParent.GetAddIndexBody(curIndex, false) > 0)
            {
                targetParent.Increase(curIndex, 1, false);
                return;
            }
            if (targetParent.GetAddIndexBody(curIndex, true) > 0)
            {
                targetParent.Increase(curIndex, 1, true);
                targetParent.Debug();
                return;
            }
        }
    }

    public void Reduse()
    {
        var curIndex = transform.GetSiblingIndex();
        var targetParent = transform.parent.GetComponent<MemoryController>();
        var Size = 0;

            // Shrinking happens only when more than one index comes back. Size is the key of the
            // first TargetReduseIndex entry, read after that call, and stays 0 if the collection
            // is empty.
            if (targetParent.GetReduseListIndexs(curIndex).Count > 1)
            {
                foreach(var indexReduse in targetParent.TargetReduseIndex){
                    Size = indexReduse.Key;
                    break;
                }
                targetParent.Reduse(curIndex, Size);
                targetParent.Debug();
                return;
            }
    }

    public void AddCell()
    {
        var curIndex = transform.GetSiblingIndex();
        var targetParent = transform.parent.GetComponent<MemoryController>();
        // The command chosen by the current player in the current state.
        int codeCommand = interfaceController.GetCurrentSost().SelectCommand[interfaceController.GetCurrentSost().IndexCurrentPlayer];
        
        switch (CurrentCellType)
        {
            case CellType.free:
            case CellType.command:
                {
					// A cell holding only its seed marker accepts nothing.
					if (ListAccessories.Count != 1) {
						// Codes below 100 become plain commands with parameter code+1; for
						// example, code 4 is stored as "5". Codes 100, 101, 103 and 104 instead
						// open a setup window whose slider maximum is InBody(curIndex).
						if (codeCommand < 100) {
							targetParent.Add (MemoryController.TypeDesigns.Command, curIndex, 1, (codeCommand + 1).ToString ());
						} else {
							switch (codeCommand) {
							case 100:
								{
									interfaceController.HiddenAllLoopWindow ();
									interfaceController.forWindow.SetActive (true);
									interfaceController.forWindow.transform.GetChild (0).FindChild ("CommandsAmountSlider").GetComponent<Slider> ().maxValue = targetParent.InBody (curIndex);
									break;
								}
							case 101:
								{
									interfaceController.HiddenAllLoopWindow ();
									interfaceController.whileWindow.SetActive (true);
									interfaceController.whileWindow.transform.GetChild (0).FindChild ("CommandsAmountSlider").GetComponent<Slider> ().maxValue = targetParent.InBody (curIndex);
									break;
								}
							case 103:
								{
									interfaceController.HiddenAllLoopWindow ();
									interfaceController.ifWindow.SetActive (true);
									interfaceController.ifWindow.transform.GetChild (0).FindChild ("CommandsAmountSlider").GetComponent<Slider> ().maxValue = targetParent.InBody (curIndex);
									break;
								}
							case 104:
								{
									interfaceController.HiddenAllLoopWindow ();
									interfaceController.ifElseWindow.SetActive (true);
									interfaceController.ifElseWindow.transform.GetChild (0).FindChild ("CommandsAmountSlider").GetComponent<Slider> ().maxValue = targetParent.InBody (curIndex);
									interfaceController.ifElseWindow.transform.GetChild (0).FindChild ("CommandsAmountSliderELSE").GetComponent<Slider> ().maxValue = targetParent.InBody (curIndex);
									break;
								}
							}
							// Set for every code of 100 or more, including codes that no case
							// matches.
							targetParent.EndIndexFunction = curIndex;
						}
					}
                    break;
                }
        }

        // Refreshed after every call, even when nothing was added.
        var ConnectLable = "Доступно места: "+ transform.parent.GetComponent<MemoryController>().free_cell_amount;
        GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text= ConnectLable;
    }

    public void OnClick()
    {
        
        // Clicks are ignored entirely while TGame's BeginStep is true.
        if (!GameObject.Find("TGame").GetComponent<TGame>().BeginStep)
        {
            var curIndex = transform.GetSiblingIndex();
            var targetParent = transform.parent.GetComponent<MemoryController>();
            switch (interfaceController.CurMemoryMode)
            {
                case 3:
                    {
                        // Cell 0 is never deleted.
                        if(curIndex != 0)
                        {
                            targetParent.Del(curIndex);
                        }
                        break;
                    }
                default:
                    {
                        AddCell();
                        break;
                    }
            }

            // AddCell has already run for icon cells in other modes, but its switch has no icon
            // case, so for them only the label changed. Here the right button grows the construct
            // and the left button shrinks it.
            if (interfaceController.CurMemoryMode != 3 && CurrentCellType == CellType.icon)
            {       
                if (Input.GetMouseButtonDown(1))
                {
                    Increase();
                    var ConnectLable = "Доступно места: "+ transform.parent.GetComponent<MemoryController>().free_cell_amount;
                    GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text= ConnectLable;
                }
                
                if (Input.GetMouseButtonDown(0))
                {
                    Reduse();
                    var ConnectLable = "Доступно места: "+ transform.parent.GetComponent<MemoryController>().free_cell_amount;
                    GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text= ConnectLable;
                }
            }
        }
    }

    public void Remove(int IndexRemove)
    {
        Accessories indexRemove = null;
        foreach(var item in ListAccessories)
        {
            if(item.Index == IndexRemove)
            {
                indexRemove = item;
                break;
            }
        }
        // Only the first match is removed; with no match, Remove(null) changes nothing.
        ListAccessories.Remove(indexRemove);
    }

    /// <summary>
    /// Типы ячеек
    /// </summary>
    public enum CellType
    {
        none,
        free,
        icon,
        command
    }
}
