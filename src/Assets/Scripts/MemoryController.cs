/*
 * Keeps a column of memory cells (the child transforms, each with a CellController) and a table of
 * control-flow designs laid over them, and turns that layout into program text. Add either styles
 * one cell as a command or wraps cells into a new design: it inserts a newly instantiated icon
 * cell at the target and hangs a coloured closing stick on the body's last cell. Del, Increase,
 * IncreaseFunct and Reduse remove, grow and shrink designs by moving cells and sticks between
 * positions. Each cell carries a list of design keys (its accessories); the methods find a
 * design's body by comparing those keys with the keys of ListDictionaryDesigns. Free cells
 * gathered at the end of the column form the pool counted by free_cell_amount. Parse and
 * ParseCommandShow read the cells top to bottom with a stack of pending closers; Start must run,
 * and then Initial, before any other call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MemoryController : MonoBehaviour {

    /// <summary>
    /// Found in Start on the object named "TGame"; Initial and Add read icons and sprites from it,
    /// so Start must have run before Initial is called.
    /// </summary>
    Interface interfaceController;
    /// <summary>
    /// Size of the free pool. Initial sets it to the full count; adding or growing a function
    /// lowers it, and function cells freed by Del or Reduse raise it. Add and Del show it in the
    /// FreeMemoryCellsText label.
    /// </summary>
    public int free_cell_amount;
    public int All_Count_Cell;
    /// <summary>
    /// Design table keyed by the EndListIndex value current when each design was made. That key is
    /// also the name of the design's closing stick object and the value cells push onto their
    /// accessory lists. Key 0 is the root entry Initial creates.
    /// </summary>
    public Dictionary<int,DictionaryDesigns> ListDictionaryDesigns;
    public Dictionary<TypeDesigns, Sprite> TypeToIcon;
    /// <summary>
    /// Next free key for ListDictionaryDesigns. It starts at 1 after Initial because 0 holds the
    /// root entry, and Add increments it once per design but not for commands.
    /// </summary>
    public int EndListIndex;
    /// <summary>
    /// Number given to the next function as its parametrs string; Add increments it and nothing
    /// here lowers it, so numbers stay distinct after deletions.
    /// </summary>
    public int CountFunction;
    public List<Color> Colors;
    /// <summary>
    /// Position in Colors of the colour GetNextColor hands out next.
    /// </summary>
    public int IndexCurColors;
    /// <summary>
    /// Maps a shrink amount to the cell index where the cut starts. GetReduseListIndexs fills it
    /// and Reduse reads it, so Reduse must follow a GetReduseListIndexs call for the same target.
    /// </summary>
    public Dictionary<int, int> TargetReduseIndex;
    /// <summary>
    /// Cell index where a new function would begin, computed in AddFunction as child count minus
    /// free cells.
    /// </summary>
    public int EndIndexFunction;
    /// <summary>
    /// Maps a function number to the cell index of its icon; every Parse and ParseCommandShow call
    /// rebuilds it from scratch.
    /// </summary>
    public Dictionary<int, int> GetNumberFunction;
    /// <summary>
    /// Record for one design: its kind, body size in cells, the colour of its icon and stick, its
    /// nesting depth (one more than the target cell's accessory count when Add creates it), and a
    /// parameter string that the parsers splice into their output (for a function, its number).
    /// </summary>
    public class DictionaryDesigns
    {
        public TypeDesigns type;
        public int size;
        /// <summary>
        /// Opaque black until Add replaces it through SetColor with the next palette colour.
        /// </summary>
        public Color color = new Color(0, 0, 0, 1);
        public int NestingLevel = 1;
        public string parametrs = string.Empty;
        /// <summary>
        /// The defaults (type 0, which is None; size 1; nesting 1; empty parameters) are exactly
        /// what Initial's root entry receives.
        /// </summary>
        public DictionaryDesigns(TypeDesigns _type = 0, int _size = 1, int _NestingLevel = 1, string _parametrs = "")
        {
            type = _type; size = _size;
            NestingLevel = _NestingLevel;
            parametrs = _parametrs;
        }
        public void SetColor(Color _color)
        {
            color = _color;
        }
    }
    /// <summary>
    /// Design kinds. Command marks a plain command cell and never gets a table entry; None is used
    /// only by the root entry Initial creates.
    /// </summary>
    public enum TypeDesigns
    {
        None=0,
        If = 1,
        Else = 2,
        For = 3,
        While = 4,
        DoWhile = 5,
        Function = 6,
        Command = 7,
    }
   
    void Start()
    {
        // Placeholder zeros; Initial sets the real counts.
        free_cell_amount = 0;
        All_Count_Cell = 0;
        interfaceController = GameObject.Find("TGame").GetComponent<Interface>();
    }
    /// <summary>
    /// Resets the column for a memory of all_count_cell cells: the whole pool is free, the design
    /// table holds only the root entry, function numbering restarts at 0, and the icon map, palette
    /// and colour cursor are rebuilt. Every existing child cell is then re-initialised. Calling it
    /// again discards earlier designs because the dictionaries are created anew.
    /// </summary>
    public void Initial(int all_count_cell)
    {
        GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text = "Доступно места: " + all_count_cell;
        All_Count_Cell = all_count_cell;
        free_cell_amount = All_Count_Cell;
        EndListIndex = 0;
        CountFunction = 0;
        ListDictionaryDesigns = new Dictionary<int, DictionaryDesigns>();
        // Key 0 goes to a root entry of type None, so real designs start at key 1.
        ListDictionaryDesigns.Add(EndListIndex, new DictionaryDesigns());
        EndListIndex++;
        // Only the six design kinds get icons; Add looks up TypeToIcon[typeDesigns] for every
        // non-command design, so it must be one of these kinds.
        TypeToIcon = new Dictionary<TypeDesigns, Sprite>();
        TypeToIcon.Add(TypeDesigns.For, interfaceController.forIcon);
        TypeToIcon.Add(TypeDesigns.While, interfaceController.whileIcon);
        TypeToIcon.Add(TypeDesigns.DoWhile, interfaceController.doWhileIcon);
        TypeToIcon.Add(TypeDesigns.If, interfaceController.ifIcon);
        TypeToIcon.Add(TypeDesigns.Else, interfaceController.ifElseIcon);
        TypeToIcon.Add(TypeDesigns.Function, interfaceController.funcIcon);

        Colors = new List<Color>();
        // Each line holds red, green and blue values from 0 to 255, separated by commas.
        string colorsText = "0,0,0\r\n233,21,21\r\n75,84,255\r\n42,201,30\r\n255,207,24\r\n81,247,235\r\n182,244,94\r\n220,112,203\r\n67,253,125\r\n117,175,242\r\n173,122,217\r\n249,149,153\r\n217,188,74\r\n231,70,177\r\n78,186,159\r\n186,246,163\r\n217,173,75\r\n74,142,173\r\n148,202,224\r\n234,142,78\r\n172,230,77\r\n238,113,107\r\n230,86,228\r\n251,211,113\r\n83,113,250\r\n234,212,186\r\n249,157,160";
        // Splitting on '\n' leaves a trailing '\r' on every line but the last; float.Parse accepts
        // it as trailing white space.
        string[] colors = colorsText.Split('\n');
        foreach(var str in colors)
        {
            string[] cl = str.Split(',');
            // Dividing by 255 maps each channel to Unity's 0–1 range, so 255 becomes 1 and 0 stays
            // 0; alpha defaults to 1.
            float r = float.Parse(cl[0]) / 255;
            float g = float.Parse(cl[1]) / 255;
            float b = float.Parse(cl[2]) / 255;
            Colors.Add(new Color(r, g, b));
        }
        IndexCurColors = 0;
        // Cells are the direct children of this object, so re-initialising them here clears their
        // accessory state for the new memory.
        foreach (Transform CellTransform in this.transform)
        {
            CellTransform.GetComponent<CellController>().Initial();
        }
    }
    /// <summary>
    /// Round-robin: returns the colour under the cursor, then moves the cursor on, wrapping from
    /// the last index back to 0. With n entries, call n+1 returns the first colour again.
    /// </summary>
    public Color GetNextColor()
    {
        Color ColorRet = Colors[IndexCurColors];
        if (IndexCurColors == Colors.Count - 1)
        {
            IndexCurColors = 0;
        }
        else{
            IndexCurColors++;
        }
       
        return ColorRet;
    }
    /// <summary>
    /// Counts free cells anywhere in the column whose innermost design key equals that of the cell
    /// at IndexCell, that is the free slots of the body that cell sits in. The counted cells need
    /// not be next to each other.
    /// </summary>
    public int GetFreeCell(int IndexCell)
    {
        int CountFreeCell=0;
        CellController CellTarget = GetCellControllerIndex(IndexCell);
        int IndexTarget=CellTarget.GetIndexLastAccessories;
        foreach (Transform CellTransform in this.transform)
        {
            CellController CellFor = CellTransform.GetComponent<CellController>();
            if (CellFor.GetIndexLastAccessories == IndexTarget)
            {
                if (CellFor.CurrentCellType == CellController.CellType.free)
                {
                    CountFreeCell++;
                }
            }
        }
        return CountFreeCell;
    }
    /// <summary>
    /// The index is a sibling position, so any reordering of children (SetSiblingIndex, or
    /// reparenting before Destroy) changes which controller an index returns.
    /// </summary>
    public CellController GetCellControllerIndex(int indexTarget)
    {
        return gameObject.transform.GetChild(indexTarget).GetComponent<CellController>();
    }
    /// <summary>
    /// A fixed sequence: a five-cell function at cell 0, an If at cell 1 and an Else at cell 4.
    /// Each index is read after the previous Add has already inserted its icon and moved its body
    /// cells.
    /// </summary>
    public void PushMe()
    {
        Add(TypeDesigns.Function,0,5);
        Add(TypeDesigns.If,1,1);
        Add(TypeDesigns.Else,4,1);
    }
    /// <summary>
    /// For a command, only the target cell is restyled. A design gets a key, a colour and body
    /// cells: first the free cells of the enclosing body starting at the target, and when those run
    /// out or the target is top level, cells taken from the tail of the column. The body cells are
    /// then moved to TargetCellIndex and a new icon cell is instantiated above them, so each design
    /// adds one child to the column.
    /// </summary>
    public void Add(TypeDesigns typeDesigns,int TargetCellIndex,int sizeDesigns=1, string parametrs = "")
    {
        DictionaryDesigns newDesignDict;
        Color designColor;
        CellController CurrentCellController = GetCellControllerIndex(TargetCellIndex);
        // The target's accessory count is its depth. A count of 1 means only the base entry, which
        // the loop below treats as top level and fills wholly from the tail.
        int CountAccessories = CurrentCellController.ListAccessories.Count;
        if (typeDesigns == TypeDesigns.Command)
        { 
            // The command sprite comes from Interface.CurMemoryCommand, and its name becomes the
            // parameter unless the branch below replaces it. Commands never change
            // free_cell_amount.
            CurrentCellController.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().CurMemoryCommand;
            parametrs = GameObject.Find("TGame").GetComponent<Interface>().CurMemoryCommand.name;
            // A chosen sprite named "$1" marks a function call. The parameter becomes "$" plus the
            // second comma-separated field of the chosen item's parent name (a parent named "x,2"
            // gives "$2"), and the cell takes that item's colour.
            if (interfaceController.GetChoosedCommandSprite().sprite.name == "$1")
            {
                CurrentCellController.transform.FindChild("main").GetComponent<Image>().color = interfaceController.GetChoosedCommandSprite().color;
                parametrs = "$" + interfaceController.GetChoosedCommandSprite().gameObject.transform.parent.name.Split(',')[1];
            }
            else
            {
                CurrentCellController.transform.FindChild("main").GetComponent<Image>().color = Color.black;
            }
            CurrentCellController.CurrentCellType = CellController.CellType.command;
            CurrentCellController.ParamsCommand = parametrs;
        }
        else
        {
            designColor = GetNextColor();
            // Only functions take cells from the free pool and get a number. With CountFunction at
            // 2, the new function's parametrs is "2" and CountFunction becomes 3.
            if (typeDesigns == TypeDesigns.Function)
            {
                parametrs = CountFunction.ToString();
                CountFunction++;
                free_cell_amount -= sizeDesigns;
            }
            newDesignDict = new DictionaryDesigns(typeDesigns,sizeDesigns, CountAccessories+1, parametrs );
            newDesignDict.SetColor(designColor);
            ListDictionaryDesigns.Add(EndListIndex, newDesignDict);
            int IndexCell = CurrentCellController.gameObject.transform.GetSiblingIndex();
            List<Transform> listRangeTransf = new List<Transform>();
            bool IsFromBegin = false;
            bool IsBack = false;
            // Walks forward from the target and takes one cell per remaining size unit, as long as
            // each cell is free and lies directly in the same body as the target. It stops at the
            // first other cell and leaves the rest in sizeDesigns for the tail loop below.
            while (sizeDesigns != 0)
            {
                if (CountAccessories == 1)
                {
                    break;
                }
                CellController indexController = transform.GetChild(IndexCell).GetComponent<CellController>();
                if (indexController.CurrentCellType == CellController.CellType.free && indexController.GetIndexLastAccessories == CurrentCellController.GetIndexLastAccessories)
                {
                    // If the last cell needed is the one carrying the enclosing design's end
                    // marker, the list is rotated below so that cell is still placed last.
                    if (sizeDesigns == 1 &&
                        indexController.ListAccessories[indexController.ListAccessories.Count - 1].IsEnd)
                    {
                        IsFromBegin = true;
                    }
                    listRangeTransf.Add(transform.GetChild(IndexCell));
                    IsBack = true;
                }
                else
                {
                    break;
                }
                sizeDesigns--;
                IndexCell++;
            }
            // Each reused cell keeps its enclosing levels and gains the new design's key on top.
            listRangeTransf.ForEach(x =>  x.GetComponent<CellController>().Push(EndListIndex)  );
            // Moves the last taken cell to the front of the list. The placement loop below puts
            // list[0] lowest, so the enclosing body's end cell stays at the bottom of the range.
            if (IsFromBegin)
            {
                Transform toFirstIndex = listRangeTransf[listRangeTransf.Count - 1];
                List<Transform> listRangeTransfContainer = new List<Transform>();
                listRangeTransfContainer.Add(toFirstIndex);
                for(int i = 0; i < listRangeTransf.Count-1; i++)
                {
                    listRangeTransfContainer.Add(listRangeTransf[i]);
                }
                listRangeTransf = listRangeTransfContainer;
            }
            // When every cell was found in place, the first listed cell (which ends up placed
            // last) is marked as the new design's end.
            if (IsBack&&listRangeTransf.Count!=0)
            {
                CellController CellBegin = listRangeTransf[0].GetComponent<CellController>();
                if (sizeDesigns == 0)
                {
                    CellBegin.ListAccessories[CellBegin.ListAccessories.Count-1].IsEnd = true;
                }
            }
            // Takes the remaining sizeDesigns cells from the end of the column, last child first;
            // with 20 children and 3 still needed, that is children 19, 18 and 17. Each gets the
            // target's accessory range plus the new key, and only the last child is pushed as the
            // end.
            for (int i = transform.childCount-1; i >=  transform.childCount-sizeDesigns; i--)
            {
               
                transform.GetChild(i).FindChild("main").GetComponent<Image>().color = Color.white;
                listRangeTransf.Add(transform.GetChild(i));
                transform.GetChild(i).GetComponent<CellController>().PushRange(CurrentCellController.PeekRange(CountAccessories));
                transform.GetChild(i).GetComponent<CellController>().Push(EndListIndex, i == transform.childCount - 1);
            }
            // Builds the closing stick: a thin tiled Image named after the design key, parented to
            // list[0] at sibling index 1 and tinted with the design colour. Del, Increase and
            // Reduse find it again by that name.
            GameObject NullZone = new GameObject();
            NullZone.name = EndListIndex.ToString();
            NullZone.transform.SetParent(listRangeTransf[0]);
            NullZone.transform.SetSiblingIndex(1);
            NullZone.AddComponent<Image>();
            NullZone.AddComponent<LayoutElement>();
            NullZone.GetComponent<Image>().type = Image.Type.Tiled;
            NullZone.GetComponent<LayoutElement>().preferredWidth = 7;
            NullZone.GetComponent<Image>().sprite = interfaceController.NullMemoryCellCommandSprite;
            NullZone.GetComponent<Image>().color = designColor;
            // Inserting each cell at TargetCellIndex in turn reverses the list order. list[0] ends
            // lowest in the body, and the last listed cell sits directly under the icon.
            foreach (Transform t in listRangeTransf)
            {
                t.SetSiblingIndex(TargetCellIndex);
            }
            // The icon cell is newly created, not taken from the pool. It carries the target's
            // range plus the new key, and because it is inserted at TargetCellIndex it sits above
            // the whole body.
            GameObject CellBack = Instantiate(Resources.Load("CellCommand"), this.transform.position, this.transform.rotation) as GameObject;
            CellBack.transform.SetParent(this.transform);
            CellController CellBackController = CellBack.GetComponent<CellController>();
            CellBackController.Initial();
            CellBackController.PushRange( CurrentCellController.PeekRange(CountAccessories));
            CellBackController.Push(EndListIndex);
            CellBackController.CurrentCellType = CellController.CellType.icon;
            CellBack.name = "Cell_Begin_" + typeDesigns;
            CellBack.transform.SetSiblingIndex(TargetCellIndex);
            CellBack.transform.FindChild("main").GetComponent<Image>().sprite = TypeToIcon[typeDesigns];
            CellBack.GetComponent<Image>().color = designColor;
            EndListIndex++;
        }
        string strtext = "Доступно места: " + free_cell_amount.ToString();
        GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text = strtext;
    }
    /// <summary>
    /// Linear search over the design table: returns the first entry the enumeration yields with a
    /// matching type and parameter string, or null if none matches.
    /// </summary>
    public DictionaryDesigns SearchElementListDict(TypeDesigns TypeElement,string ParamsElement)
    {
        foreach (var nextElement in ListDictionaryDesigns)
        {
            if (nextElement.Value.type == TypeElement && nextElement.Value.parametrs == ParamsElement)
            {
                return nextElement.Value;
            }
        }
        return null;
    }
    /// <summary>
    /// Logs one line per cell (its accessory keys, with "}" after keys marked as an end, then its
    /// type), followed by each design key with its nesting level.
    /// </summary>
    public void Debug() 
    {
        string str=string.Empty;
        foreach (Transform CellTransform in this.transform)
        {
            foreach (CellController.Accessories i in CellTransform.GetComponent<CellController>().ListAccessories)
            {
                str += i.Index;
                if (i.IsEnd)
                {
                    str += "} ";
                }
                else
                {
                    str += "  ";
                }
            }
            str += CellTransform.GetComponent<CellController>().CurrentCellType.ToString() + '\n';
        }
        foreach (KeyValuePair<int, DictionaryDesigns> nextDict in ListDictionaryDesigns)
        {
            str += nextDict.Key + " " + nextDict.Value.NestingLevel + '\n';
        }
        // The full name is needed because inside this class the bare name Debug refers to this
        // method.
        UnityEngine.Debug.Log(str);
    }
    /// <summary>
    /// Returns true only when a command cell appears, scanning from child 1, before any icon whose
    /// design is a Function. Icons of other designs and free cells are passed over. Child 0 is
    /// never examined, and with fewer than two children the result is false.
    /// </summary>
    public bool CheckStart()
    {
        bool RetRes = false;
        int i = 1;
        for (i = 1; i < gameObject.transform.childCount; i++)
        {
            CellController curcell = GetCellControllerIndex(i);
            if (curcell.CurrentCellType == CellController.CellType.icon)
            {
                if (ListDictionaryDesigns[curcell.GetIndexLastAccessories].type == TypeDesigns.Function)
                {
                    break;
                }
            }
            else if (curcell.CurrentCellType == CellController.CellType.command)
            {
                RetRes = true;
                break;
            }
        }
        return RetRes;
    }
    /// <summary>
    /// Removes whatever sits at TargetCellIndex. A command cell is simply blanked. For an icon, the
    /// method destroys that icon and the other icons matching the design, blanks the body cells,
    /// destroys their closing sticks, pops those levels and drops the matching table entries. A
    /// function also loses its item in the command list, calls to it are blanked, and its cells go
    /// back to the tail and the free count; deleting an If also removes an Else placed directly
    /// after its body.
    /// </summary>
    public void Del(int TargetCellIndex)
    {
        CellController CurrentCellController = GetCellControllerIndex(TargetCellIndex);
        int IndexLastAccessories = CurrentCellController.GetIndexLastAccessories;
        DictionaryDesigns CurrentDictionaryDesigns = ListDictionaryDesigns[IndexLastAccessories];
        TypeDesigns CurrentType = CurrentDictionaryDesigns.type;
        int NestLevel = CurrentDictionaryDesigns.NestingLevel;
        // The cell just after the body; only the If case uses it, to look for a following Else.
        int EndBody = GetEndIndexBody(TargetCellIndex) + 1;
        CellController EndBodyCellController =null;
        if (EndBody < this.transform.childCount)
        {
            EndBodyCellController = GetCellControllerIndex(EndBody);
        }
        GameObject currentObject;
        switch (CurrentCellController.CurrentCellType)
        {
            case CellController.CellType.icon:
                currentObject = CurrentCellController.gameObject;
                // Destroy only takes effect at the end of the frame. Detaching first removes the
                // object from this transform at once, so the child indices used below already
                // exclude it.
                currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                Destroy(currentObject);
                switch (CurrentType)
                {
                    case TypeDesigns.Function:
                        int nFunction = -1;
                        // Looks for the list item that calls this function: its Background sprite
                        // is named "$1" and the second comma field of its name equals the
                        // function's number. If none matches, nFunction stays -1, which turns off
                        // the call-blanking branch below.
                        foreach (Transform child in interfaceController.MemoryCommandsList)
                        {
                            if(child.FindChild("Background").GetComponent<Image>().sprite.name == "$1")
                            {
                                string[] childParts = child.name.Split(',');
                                if (childParts.Length > 1 && int.Parse(childParts[1]) == int.Parse(CurrentDictionaryDesigns.parametrs))
                                {
                                    nFunction = int.Parse(childParts[1]);
                                    child.SetParent(GameObject.Find("TGame").transform);
                                    Destroy(child.gameObject);
                                    break;
                                }
                            }
                        }
                        for (int i = 0; i < gameObject.transform.childCount; i++)
                        {
                            Transform child = gameObject.transform.GetChild(i);
                            CellController cellChoose = child.GetComponent<CellController>();
                            if (cellChoose.IsIndexOf(IndexLastAccessories))
                            {
                                if (cellChoose.CurrentCellType == CellController.CellType.icon)
                                {
                                    currentObject = cellChoose.gameObject;
                                    currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                    Destroy(currentObject);
                                    // The next child has slid into slot i, so the same index is
                                    // read again.
                                    i--;
                                }
                                else
                                {
                                    cellChoose.CurrentCellType = CellController.CellType.free;
                                    cellChoose.ParamsCommand = string.Empty;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().NullMemoryCellCommandSprite;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().color = Color.grey;
                                    // Moves the freed cell to the end of the column so it rejoins
                                    // the tail pool. The next cell slides into slot i, hence the
                                    // i--, and the pool grows by one.
                                    cellChoose.transform.SetSiblingIndex(gameObject.transform.childCount);
                                    i--;
                                    free_cell_amount++;
                                    // Sticks are named by design key, so each child named after a
                                    // key from PeekRangeIndexs(NestLevel) is a closing stick on
                                    // this cell and is destroyed. PopRange then removes the same
                                    // levels, and their table entries are dropped.
                                    foreach (int nextRang in cellChoose.PeekRangeIndexs(NestLevel))
                                    {
                                        if (cellChoose.transform.FindChild(nextRang.ToString()))
                                        {
                                            currentObject = cellChoose.transform.FindChild(nextRang.ToString()).gameObject;
                                            currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                            Destroy(currentObject);
                                        }
                                    }
                                    List<int> RangeParamsControllerCell = cellChoose.PopRange(NestLevel);
                                    foreach (int RangParam in RangeParamsControllerCell)
                                    {
                                        ListDictionaryDesigns.Remove(RangParam);
                                    }
                                }
                            }
                            else if(nFunction!=-1)
                            {
                                // Any other command whose parameter is "$" plus this function's
                                // number calls the deleted function. Such a cell is reset to a
                                // blank free cell in place and is not added to the pool count.
                                if (cellChoose.CurrentCellType == CellController.CellType.command)
                                {
                                    string[] parametm = cellChoose.ParamsCommand.Split('$');
                                    if (parametm.Length > 1)
                                    {
                                        if (int.Parse(parametm[1]) == nFunction)
                                        {
                                            cellChoose.CurrentCellType = CellController.CellType.free;
                                            cellChoose.ParamsCommand = string.Empty;
                                            cellChoose.gameObject.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().NullMemoryCellCommandSprite;
                                            cellChoose.gameObject.transform.FindChild("main").GetComponent<Image>().type = Image.Type.Sliced;
                                            cellChoose.gameObject.transform.FindChild("main").GetComponent<Image>().color = Color.white;
                                        }
                                    }
                                }
                            }
                            
                        }
                        break;
                    case TypeDesigns.If:
                        int ElseIndexCommand = -1;

                        // An Else belongs to this If when the cell right after the If's body is an
                        // icon of an Else design. Its key is then passed to IsIndexOf together
                        // with the If's key, so both designs are cleared in one pass.
                        if (EndBodyCellController != null)
                        {
                            int IndexTarget = EndBodyCellController.transform.GetSiblingIndex();
                            if (IndexTarget < transform.childCount)
                            {
                                CellController CurrentElseController = GetCellControllerIndex(IndexTarget);
                                if (CurrentElseController.CurrentCellType == CellController.CellType.icon)
                                {
                                    TypeDesigns TypeAfterBody = ListDictionaryDesigns[CurrentElseController.GetIndexLastAccessories].type;
                                    if (TypeAfterBody == TypeDesigns.Else)
                                    {
                                        ElseIndexCommand = CurrentElseController.GetIndexLastAccessories;
                                    }
                                }

                            }
                        }
                        for (int i = 0; i < gameObject.transform.childCount; i++)
                        {
                            Transform child = gameObject.transform.GetChild(i);
                            CellController cellChoose = child.GetComponent<CellController>();
                            if (cellChoose.IsIndexOf(IndexLastAccessories, ElseIndexCommand))
                            {
                                if (cellChoose.CurrentCellType == CellController.CellType.icon)
                                {
                                    currentObject = cellChoose.gameObject;
                                    currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                    Destroy(currentObject);
                                    i--;
                                }
                                else
                                {
                                    // Unlike a function, the cells stay in place as free cells of
                                    // the enclosing body, and free_cell_amount is unchanged.
                                    cellChoose.CurrentCellType = CellController.CellType.free;
                                    cellChoose.ParamsCommand = string.Empty;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().NullMemoryCellCommandSprite;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().color = Color.white;
                                    foreach (int nextRang in cellChoose.PeekRangeIndexs(NestLevel))
                                    {
                                        if (cellChoose.transform.FindChild(nextRang.ToString()))
                                        {
                                            currentObject = cellChoose.transform.FindChild(nextRang.ToString()).gameObject;
                                            currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                            Destroy(currentObject);
                                        }
                                    }
                                    List<int> RangeParamsControllerCell = cellChoose.PopRange(NestLevel);
                                    foreach (int RangParam in RangeParamsControllerCell)
                                    {
                                        ListDictionaryDesigns.Remove(RangParam);
                                    }
                                }


                            }
                        }
                        break;
                    default:
                        for (int i = 0; i < gameObject.transform.childCount; i++)
                        {
                            Transform child = gameObject.transform.GetChild(i);
                            CellController cellChoose = child.GetComponent<CellController>();
                            if (cellChoose.IsIndexOf( IndexLastAccessories))
                            {
                                if (cellChoose.CurrentCellType == CellController.CellType.icon)
                                {
                                    currentObject = cellChoose.gameObject;
                                    currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                    Destroy(currentObject);
                                    i--;
                                }
                                else
                                {
                                    cellChoose.CurrentCellType = CellController.CellType.free;
                                    cellChoose.ParamsCommand = string.Empty;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().NullMemoryCellCommandSprite;
                                    cellChoose.transform.FindChild("main").GetComponent<Image>().color = Color.white;
                                    foreach (int nextRang in cellChoose.PeekRangeIndexs(NestLevel))
                                    {
                                        if (cellChoose.transform.FindChild(nextRang.ToString()))
                                        {
                                            currentObject = cellChoose.transform.FindChild(nextRang.ToString()).gameObject;
                                            currentObject.transform.SetParent(GameObject.Find("TGame").transform);
                                            Destroy(currentObject);
                                        }
                                    }
                                    List<int> RangeParamsControllerCell = cellChoose.PopRange(NestLevel);
                                    foreach (int RangParam in RangeParamsControllerCell)
                                    {
                                        ListDictionaryDesigns.Remove(RangParam);
                                    }
                                }

                                    
                            }
                        }
                        break;
                }
                break;
            case CellController.CellType.command:
                // Commands never took cells from the pool, so only the cell's look and type are
                // reset.
                CurrentCellController.CurrentCellType = CellController.CellType.free;
                CurrentCellController.ParamsCommand = string.Empty;
                CurrentCellController.gameObject.transform.FindChild("main").GetComponent<Image>().sprite = GameObject.Find("TGame").GetComponent<Interface>().NullMemoryCellCommandSprite;
                CurrentCellController.gameObject.transform.FindChild("main").GetComponent<Image>().type = Image.Type.Sliced;
                CurrentCellController.gameObject.transform.FindChild("main").GetComponent<Image>().color = Color.white;
                break;
            default:
                break;
        }
        string strtext = "Доступно места: " + free_cell_amount.ToString();
        GameObject.Find("FreeMemoryCellsText").GetComponent<Text>().text = strtext;
    }
    /// <summary>
    /// Lists the amounts the design at TargetCellIndex may shrink by. It walks from the body's last
    /// cell back toward the icon, counting non-icon cells. A count is offered at cells lying
    /// directly in this body and at icons of designs nested one level deeper, but never at a nested
    /// design's body cells. A body of three plain cells yields 1, 2 and 3, mapped to the last,
    /// middle and first cell.
    /// </summary>
    public List<int> GetReduseListIndexs(int TargetCellIndex)
    {
        List<int> RetList = new List<int>();
        TargetReduseIndex = new Dictionary<int, int>();
        int CellCountAccessories = GetCellControllerIndex(TargetCellIndex).ListAccessories.Count;
        int CellIndexLastAccessories = GetCellControllerIndex(TargetCellIndex).GetIndexLastAccessories;
        int EndBody = GetEndIndexBody(TargetCellIndex);
        int curValue = 0;
        for (int i = EndBody; i > TargetCellIndex; i--)
        {
            CellController CellTarget = GetCellControllerIndex(i);
            if (CellTarget.CurrentCellType != CellController.CellType.icon)
            {
                curValue++;
            }
            // A matching innermost key means the cell lies directly in this body.
            if (CellTarget.GetIndexLastAccessories == CellIndexLastAccessories)
            {
                RetList.Add(curValue);
                TargetReduseIndex.Add(curValue, i);
            }
            else if (CellTarget.CurrentCellType == CellController.CellType.icon &&
                CellTarget.ListAccessories.Count-1 == CellCountAccessories)
            { 
                RetList.Add(curValue);
                TargetReduseIndex.Add(curValue, i);
            }

        }
        return RetList;
    }
    /// <summary>
    /// Shrinks the design at TargetCellIndex by Size, which must be a key from the last
    /// GetReduseListIndexs call on this target. It moves the closing stick to the cell above the
    /// cut, then calls Del on the recorded cells from the body end inward up to the Size entry.
    /// Finally it reinitialises the Size cells starting at the cut, lowers the design's size by
    /// Size and logs the layout.
    /// </summary>
    public void Reduse(int TargetCellIndex,int Size)
    {
        int EndBodyIndex = GetEndIndexBody(TargetCellIndex);
        // For example, if TargetReduseIndex[2] is 9, cell 8 becomes the body's new last cell and
        // takes the stick.
        int newBeginIndex=TargetReduseIndex[Size] - 1;
        Transform newBeginTransform = GetCellControllerIndex(newBeginIndex).transform;
        int IndexLastAccessories = GetCellControllerIndex(TargetCellIndex).GetIndexLastAccessories;
        Transform EndTrans = transform.GetChild(EndBodyIndex);
        int Nesting = ListDictionaryDesigns[IndexLastAccessories].NestingLevel;
        Transform MovedTransform = EndTrans.FindChild(IndexLastAccessories.ToString());
        MovedTransform.SetParent(newBeginTransform);
        GetCellControllerIndex(newBeginIndex).SetAccessoriesIndex(new CellController.Accessories(IndexLastAccessories, true));
        bool IsSizeReached=false;
        foreach (KeyValuePair<int, int> subdict in TargetReduseIndex)
        {
            if (subdict.Key == Size)
            {
                IsSizeReached = true;
            }
            // Del blanks command cells, deletes nested designs at their icons and leaves free
            // cells as they are.
            Del(subdict.Value);
            if (IsSizeReached)
            {
                break;
            }
        }
        // The enclosing levels, without this design's own key, are given to the cells that leave
        // the body when the design is not top level.
        List<CellController.Accessories> RangeAccessories = GetCellControllerIndex(TargetCellIndex).PeekRange(Nesting - 1);
        // A count of 2 (the base entry plus its own key) identifies a top-level design, which is
        // treated as a function here.
        bool IsFunction = GetCellControllerIndex(TargetCellIndex).ListAccessories.Count == 2;
        for (int i = TargetReduseIndex[Size]; i < TargetReduseIndex[Size] + Size; i++)
        {
            // ячейка функции уходит в конец памяти, на ее место встает следующая
            CellController CellForReconf = GetCellControllerIndex(IsFunction ? TargetReduseIndex[Size] : i);
            CellForReconf.Initial();
            if (IsFunction)
            {
                CellForReconf.transform.FindChild("main").GetComponent<Image>().color = Color.grey;
                CellForReconf.transform.SetSiblingIndex(gameObject.transform.childCount);
            }
            else
            {
                CellForReconf.PushRange(RangeAccessories);
            }
            
        }
        if (IsFunction)
        {
            // The pool grows only when a function gives up cells; otherwise the cells stay inside
            // the enclosing body.
            free_cell_amount +=Size;
        }
        ListDictionaryDesigns[IndexLastAccessories].size -= Size;
        Debug();
    }
    /// <summary>
    /// Opens the function dialog with its slider capped at the free pool (GetAddIndexBody with
    /// Shift returns free_cell_amount). It records where the new function would start, on the basis
    /// that the free cells are the last ones in the column.
    /// </summary>
    public void AddFunction()
    {
        interfaceController.HiddenAllLoopWindow();
        interfaceController.funcWindow.SetActive(true);
        interfaceController.funcWindow.transform.GetChild(0).FindChild("CommandsAmountSlider").GetComponent<Slider>().maxValue = GetAddIndexBody(gameObject.transform.childCount - free_cell_amount, true);
        EndIndexFunction = gameObject.transform.childCount - free_cell_amount;
    }
    /// <summary>
    /// Without Shift, counts the run of consecutive free cells that starts at TargetCellIndex
    /// itself and has the same depth as that cell, stopping at the first other cell. Free, free,
    /// command gives 2, and a non-free target gives 0. With Shift it returns the free pool size.
    /// </summary>
    public int InBody(int TargetCellIndex,bool Shift=false)
    {
        int Retres = 0;
        if (!Shift)
        {
            CellController CellTarget = GetCellControllerIndex(TargetCellIndex);
            int CountAccessories = CellTarget.ListAccessories.Count;
            int i = TargetCellIndex;
            CellController CellForIncrease = GetCellControllerIndex(i);
            for (; i < gameObject.transform.childCount; i++)
            {
                CellForIncrease = GetCellControllerIndex(i);
                if (CellForIncrease.CurrentCellType == CellController.CellType.free && CountAccessories == CellForIncrease.ListAccessories.Count)
                {
                    Retres++;
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            Retres = free_cell_amount;
        }
        return Retres;
    }
    /// <summary>
    /// Without Shift, counts free cells after the body of the design at TargetCellIndex that lie at
    /// the enclosing depth (one accessory fewer than the icon). Non-free cells at that depth are
    /// skipped, and the count stops at the first cell of any other depth. With Shift it returns the
    /// free pool size.
    /// </summary>
    public int GetAddIndexBody(int TargetCellIndex,bool Shift=false)
    {
        int Retres = 0;
        if(!Shift)
        { 
            CellController CellTarget = GetCellControllerIndex(TargetCellIndex);
            int CountAccessories = CellTarget.ListAccessories.Count;
            int EndBody = GetEndIndexBody(TargetCellIndex);
            int i = EndBody + 1;
            CellController CellForIncrease = null;
            for (; i < gameObject.transform.childCount; i++)
            {
                CellForIncrease = GetCellControllerIndex(i);
                if (CountAccessories - 1 == CellForIncrease.ListAccessories.Count)
                {
                    if (CellForIncrease.CurrentCellType == CellController.CellType.free)
                    {
                        Retres++;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            Retres = free_cell_amount;
        }
        return Retres;
    }
    /// <summary>
    /// Returns the index of the last cell after TargetCellIndex whose IsIndexOf matches the
    /// target's innermost key. When no cell matches, it returns 1, not TargetCellIndex.
    /// </summary>
    public int GetEndIndexBody(int TargetCellIndex)
    {
        CellController CurrentCellController = GetCellControllerIndex(TargetCellIndex);
        int IndexLastAccessories = CurrentCellController.GetIndexLastAccessories;
        int EndBodyCompare = 1;
        for (int i = TargetCellIndex+1; i < transform.childCount; i++)
        {
            if (GetCellControllerIndex(i).IsIndexOf( IndexLastAccessories))
            {
                EndBodyCompare = i;
            }
        }
        return EndBodyCompare;
    }
    /// <summary>
    /// Grows the design at TargetCellIndex by Size into the cells right after its body. A free cell
    /// is whitened and receives the closing stick, pushed as the end. For a non-free cell, the last
    /// child of the column is reset to the design's range, moved just after the old body end and
    /// given the stick. The design's size rises by Size and the free pool falls by Size.
    /// </summary>
    public void IncreaseFunct(int TargetCellIndex,int Size, bool Shift=false, bool stop = false)
    {
        CellController CurrentCellController = GetCellControllerIndex(TargetCellIndex);
        int BodyMaxIndex = this.transform.childCount - 1;
        int IndexLastAccessories = CurrentCellController.GetIndexLastAccessories;
        int EndBody = GetEndIndexBody(TargetCellIndex);
        // The target's full accessory range, including its own key, for cells that join the body.
        List<CellController.Accessories> Container = CurrentCellController.PeekRange(CurrentCellController.ListAccessories.Count);
        int i = EndBody + 1;
        CellController CellForIncrease = GetCellControllerIndex(i);
        CellController EndBodyCell = GetCellControllerIndex(EndBody);
        // The stick is found by name, which equals the design key.
        Transform ClosingStick = EndBodyCell.transform.FindChild(IndexLastAccessories.ToString());
        for (; i <= EndBody+Size; i++)
        {
            CellForIncrease = GetCellControllerIndex(i);
            if (CellForIncrease.CurrentCellType == CellController.CellType.free)
            {
                CellForIncrease.transform.FindChild("main").GetComponent<Image>().color = Color.white;
                ClosingStick.SetParent(transform.GetChild(i));
                ClosingStick.SetSiblingIndex(1);

                CurrentCellController.SetAccessoriesIndex(new CellController.Accessories(IndexLastAccessories, false));
                ClosingStick.parent.GetComponent<CellController>().Push(int.Parse(ClosingStick.name), true);
            }
            else
            {
                CellForIncrease = GetCellControllerIndex(BodyMaxIndex);
                CellForIncrease.ListAccessories = new List<CellController.Accessories>();
                CellForIncrease.ListAccessories.Add(new CellController.Accessories());
                CellForIncrease.PushRange(Container);
                CellForIncrease.gameObject.transform.SetSiblingIndex(EndBody +1);
                ClosingStick.SetParent(transform.GetChild(i));
                ClosingStick.SetSiblingIndex(1);
                CellForIncrease.transform.FindChild("main").GetComponent<Image>().color = Color.white;
            }
        }
        ListDictionaryDesigns[IndexLastAccessories].size+=Size;
        free_cell_amount -= Size;
    }

    /// <summary>
    /// Grows the design at TargetCellIndex. Without Shift, it moves the closing stick through the
    /// free cells in the Size positions after the body and leaves the pool alone. With Shift, it
    /// takes Size cells from the tail of the column, inserts them before the body's end cell and
    /// grows every design in the cell's range. When other designs also close on that end cell, they
    /// are handled first through recursive calls.
    /// </summary>
    public void Increase(int TargetCellIndex, int Size, bool Shift=false, bool stop=false)
    {
        CellController CurrentCellController = GetCellControllerIndex(TargetCellIndex);
        int BodyMaxIndex = this.transform.childCount - 1;
        int IndexLastAccessories = CurrentCellController.GetIndexLastAccessories;
        int EndBody = GetEndIndexBody(TargetCellIndex);
        List<CellController.Accessories> Container = CurrentCellController.PeekRange(CurrentCellController.ListAccessories.Count);
        CellController EndBodyCellController = GetCellControllerIndex(EndBody);
        
        if (Shift)
        {
            List<Transform> Transforms = new List<Transform>();
            bool IsBack = false;
            List<int> TranformsIndex = new List<int>();
            
            // More than the main image and this design's own stick means other designs also end on
            // this cell. Sticks before its own stick (nearer to main) are detached from this
            // cell's accessories and later hung on the new last cell. Keys after its own stick are
            // collected so those designs can each be grown by one cell first.
            if (EndBodyCellController.transform.childCount >2)
            {
               
                foreach (Transform child in EndBodyCellController.gameObject.transform)
                {
                    if (child.name != "main" && child.name != IndexLastAccessories.ToString() && !IsBack)
                    {
                        Transforms.Add(child);

                        EndBodyCellController.Remove(int.Parse(child.name));
                    }
                    else if (IsBack)
                    {
                        TranformsIndex.Add(int.Parse(child.name));
                    }
                    
                    if (child.name == IndexLastAccessories.ToString())
                    {
                        IsBack = true;
                    }
                }
                // The collected keys are processed in reverse child order. Each design is grown by
                // one cell through the first cell whose innermost key matches. Only the first of
                // these calls uses Shift, and only when that design is top level (two
                // accessories); stop=true keeps the nested calls out of the final one-cell step
                // below.
                TranformsIndex.Reverse();
                int ij = 0;
                foreach (int ti in TranformsIndex)
                {
                    foreach (Transform tr in transform)
                    {
                        if (tr.GetComponent<CellController>().GetIndexLastAccessories == ti)
                        {
                            
                            Increase(tr.GetSiblingIndex(), 1,ij==0&&
                                
                                tr.GetComponent<CellController>().ListAccessories.Count == 2,true) ;
                            ij++;
                            break;
                        }
                    }
                }
                // After the outer designs have grown, this design takes exactly one new cell
                // through the non-shift branch, and the method returns.
                if (IsBack && !stop)
                {
                    Increase(TargetCellIndex, 1);
                    return;
                }
            }
            
            CellController CellForIncrease = null;
            // Each pass moves the current last child to position EndBody, which pushes the end
            // cell down so it stays last. The child count does not change, so BodyMaxIndex always
            // names the next tail cell. Each moved cell gets a fresh base entry plus Container.
            for (int i = 0; i < Size; i++)
            {
                CellForIncrease = GetCellControllerIndex(BodyMaxIndex);
                CellForIncrease.ListAccessories = new List<CellController.Accessories>();
                CellForIncrease.ListAccessories.Add(new CellController.Accessories());
                CellForIncrease.PushRange(Container);
                CellForIncrease.gameObject.transform.SetSiblingIndex(EndBody);
                CellForIncrease.transform.FindChild("main").GetComponent<Image>().color = Color.white;
            }
            
            
            // The detached sticks move to the last inserted cell and are pushed there as ends.
            foreach (Transform tran in Transforms)
            {
                tran.SetParent(CellForIncrease.transform);
                CellForIncrease.Push(int.Parse(tran.name),true);
            }
            // The new cells lie inside every design in the target's range, so each of those
            // designs, the root entry included, grows by Size.
            foreach (CellController.Accessories accessories in Container)
            {
                ListDictionaryDesigns[accessories.Index].size+=Size;
            }

            free_cell_amount -= Size;
        }
        else
        {
            CellController EndBodyCell = GetCellControllerIndex(EndBody);
            Transform ClosingStick = EndBodyCell.transform.FindChild(IndexLastAccessories.ToString());
            int i = EndBody + 1;
            CellController CellForIncrease = GetCellControllerIndex(i);
            // Only free cells in the range take the stick. It ends on the last free one, and
            // non-free cells are skipped.
            for (; i <= EndBody + Size; i++)
            {
                CellForIncrease = GetCellControllerIndex(i);
                if (CellForIncrease.CurrentCellType == CellController.CellType.free)
                {
                    ClosingStick.SetParent(transform.GetChild(i));
                    ClosingStick.SetSiblingIndex(1);
                    CurrentCellController.SetAccessoriesIndex(new CellController.Accessories(IndexLastAccessories, false));
                    ClosingStick.parent.GetComponent<CellController>().Push(int.Parse(ClosingStick.name), true);
                }
            }
            ListDictionaryDesigns[IndexLastAccessories].size += Size;
        }

        Debug();
    }
    /// <summary>
    /// Tells Parse whether a comma must come before the next item. It returns false for an empty
    /// string or one ending in a quote or '(', that is right after an opener, and true otherwise:
    /// "0(" gives false and "0(5" gives true.
    /// </summary>
    public bool IsStopDelimetr(string STR)
    {
        if (STR.Length == 0) return false;
        bool c = "'(".IndexOf(STR[STR.Length - 1]) == -1;
        return c;
    }
    /// <summary>
    /// Rewrites a condition for the engine. The string is split on spaces, only the first three
    /// tokens are used (fewer throws), and they are joined without spaces. A token with a dot keeps
    /// its prefix and dot and has its field name mapped to an identifier; for the two rangefinder
    /// fields a third part is mapped as a direction. A token without a dot is copied as is.
    /// "a.Здоровье &gt; 5" becomes "a.hp&gt;5", and an unknown field name leaves just the prefix
    /// and dot.
    /// </summary>
    public string ToRealCondition(string com)
    {
        string buf = string.Empty;
        string[] parsThree = com.Split(' ');
        for (int i = 0; i < 3; i++)
        {
            string[] one = parsThree[i].Split('.');
            string first = string.Empty, second = string.Empty;
            if (one.Length > 1)
            {
                first = one[0];
                buf += first + '.';
                second = one[1];
                switch (second)
                {
                    case "Направление":
                        buf += "compas";
                        break;
                    case "Здоровье":
                        buf += "hp";
                        break;
                    case "Заряд":
                        buf += "charge";
                        break;
                    case "Кристалы":
                        buf += "pick";
                        break;
                    case "Дальномер":
                        buf += "ra.";
                        switch (one[2])
                        {
                            case "Север":
                                buf += "North";
                                break;
                            case "Юг":
                                buf += "South";
                                break;
                            case "Запад":
                                buf += "West";
                                break;
                            case "Восток":
                                buf += "East";
                                break;
                            case "Вверх":
                                buf += "Top";
                                break;
                            case "Вниз":
                                buf += "Bottom";
                                break;
                        }
                        break;
                    case "ЛокДальномер":
                        buf += "rr.";
                        switch (one[2])
                        {
                            case "Впереди":
                                buf += "Forward";
                                break;
                            case "Сзади":
                                buf += "Backward";
                                break;
                            case "Слева":
                                buf += "Left";
                                break;
                            case "Справа":
                                buf += "Right";
                                break;
                        }
                        break;
                }
            }
            else
            {
                buf += one[0];
            }
        }
        return buf;
    }
    /// <summary>
    /// Returns the sibling index of the last cell in the whole column whose IsIndexOf matches
    /// targetIndex, or 0 when none does.
    /// </summary>
    public int GetEndIndexDesign(int targetIndex)
    {
        int EndIndex=0;
        foreach (Transform fixedChild in transform)
        {
            if (fixedChild.GetComponent<CellController>().IsIndexOf(targetIndex))
            {
                EndIndex = fixedChild.GetSiblingIndex();
              
            }
        }
        return EndIndex;
    }
    /// <summary>
    /// Serialises the column into the compact program string, reading cells top to bottom. A
    /// command appends its parameter. An icon opens its design only if a command cell lies between
    /// the icon and its body end, and then pushes "end index,closer" on the stack. For example,
    /// function 0 holding command 3 and a For with parameter 2 around command 5 gives
    /// "0(3,{0'2'5})".
    /// </summary>
    public string Parse()
    {
        GetNumberFunction = new Dictionary<int, int>();
        string retStr = string.Empty;
        int CountParsedFunctions = 0;
        CellController curCellPar = null;
        int EndIndexBody = 0;
        Stack<string> st = new Stack<string>();
        Transform childTran=null;
        char quote='\'';
        
        Transform MemoryCells = this.transform;

        for (int i = 0; i < MemoryCells.childCount; i++)
        {
            childTran = MemoryCells.GetChild(i);
            curCellPar = childTran.GetComponent<CellController>();
            switch (curCellPar.CurrentCellType)
            {
                case CellController.CellType.icon:

                    int IndexLastAccessories = curCellPar.GetIndexLastAccessories;
                    DictionaryDesigns CurCommand = ListDictionaryDesigns[IndexLastAccessories];
                    TypeDesigns curTypeCommand = CurCommand.type;
                    EndIndexBody = GetEndIndexDesign(IndexLastAccessories);
                    bool IsCommandInBody = false;
                    // Designs with no command inside emit nothing, but their cells are still
                    // visited by the outer loop.
                    for (int jj = i; jj <= EndIndexBody; jj++)
                    {
                        CellController BodyCell = GetCellControllerIndex(jj);
                        if(BodyCell.CurrentCellType== CellController.CellType.command)
                        {
                            IsCommandInBody = true;
                            break;
                        }
                    }
                    if (IsCommandInBody)
                    { 
                        switch (curTypeCommand)
                        {
                            case TypeDesigns.If:

                                // An If opens with '[' and its quoted condition. When Is_IfElse is
                                // set, its body closes with a quote so the Else body follows
                                // inside the same brackets, and the Else pushes the closing ']'.
                                if (IsStopDelimetr(retStr) ) retStr += ',';
                                retStr +='[';
                                retStr += ToRealCondition(CurCommand.parametrs)+quote;
                                if (curCellPar.Is_IfElse)
                                {
                                    st.Push(EndIndexBody + ",'");
                                }
                                else
                                {
                                    st.Push(EndIndexBody + ",]");
                                }
                                break;
                            case TypeDesigns.Else:

                                if (IsStopDelimetr(retStr)) retStr += ',';
                                st.Push(EndIndexBody + ",]");
                                break;
                            case TypeDesigns.For:
                                if (IsStopDelimetr(retStr)) retStr += ',';
                                // For opens with "{0" and While with "{1", each followed by its
                                // quoted parameter; both close with '}'.
                                retStr += "{0"+quote + CurCommand.parametrs + quote;
                                st.Push(EndIndexBody + ",}");

                                break;
                            case TypeDesigns.While:

                                if (IsStopDelimetr(retStr)) retStr += ',';
                                retStr += "{1" + quote + ToRealCondition(CurCommand.parametrs) + quote;
                                st.Push(EndIndexBody + ",}");

                                break;
                            // DoWhile emits nothing and pushes no closer, so the commands inside
                            // it appear inline in the surrounding list.
                            case TypeDesigns.DoWhile:
                                break;
                            case TypeDesigns.Function:
                                // Functions are separated by ';', written as their number plus '('
                                // and closed with ')'. The Add into GetNumberFunction throws on a
                                // repeated number; the numbers come from CountFunction.
                                if (CountParsedFunctions != 0)
                                {
                                    retStr += ";";
                                }
                                GetNumberFunction.Add(int.Parse(CurCommand.parametrs), i);
                                retStr += CurCommand.parametrs + '(';
                                CountParsedFunctions++;
                                st.Push(EndIndexBody + ",)");

                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case CellController.CellType.command:

                    if (IsStopDelimetr(retStr)) retStr += ',';
                    retStr += curCellPar.ParamsCommand;

                    break;
                default:
                    break;
            }
            // After each cell, every stacked entry ending at that cell is popped and its closer
            // appended, innermost first. Closers contain no comma, so splitting on ',' yields the
            // end index and the closer.
            while (st.Count > 0)
            {
                string[] number = st.Peek().Split(',');
                if (int.Parse(number[0]) == i)
                {
                    st.Pop();
                    retStr += number[1];
                }
                else
                {
                    break;
                }
            }

        }
        return retStr;
    }
    /// <summary>
    /// Does the same walk as Parse but produces a readable listing. Every icon and command starts a
    /// new line, indented one tab per open design. A design with commands prints a header:
    /// if(...){, else{, for(...){, while(...){, NamePlayer.main{ for the first function met, and
    /// NamePlayer.f plus its number and { for the others. With NamePlayer "p", a function holding a
    /// "$1" call gives "p.main{\r\n\tp.f1\r\n}".
    /// </summary>
    public string ParseCommandShow(string NamePlayer)
    {
        GetNumberFunction = new Dictionary<int, int>();
        string retStr = string.Empty;
        int CountParsedFunctions = 0;
        CellController curCellPar = null;
        int EndIndexBody = 0;
        Stack<string> st = new Stack<string>();
        Transform childTran = null;
        char quote = '\'';

        Transform MemoryCells = this.transform;
        int IndentLevel=0;
        string strDel = string.Empty;
        for (int i = 0; i < MemoryCells.childCount; i++)
        {
            childTran = MemoryCells.GetChild(i);
            curCellPar = childTran.GetComponent<CellController>();
            switch (curCellPar.CurrentCellType)
            {
                case CellController.CellType.icon:

                    // The line break and indent are written even for icons whose design has no
                    // commands and prints nothing.
                    if (i != 0)
                    {
                        retStr += "\r\n";
                    }
                    for (int j = 0; j < IndentLevel; j++)
                    {
                        retStr += "\t";
                    }
                    int IndexLastAccessories = curCellPar.GetIndexLastAccessories;
                    DictionaryDesigns CurCommand = ListDictionaryDesigns[IndexLastAccessories];
                    TypeDesigns curTypeCommand = CurCommand.type;
                    EndIndexBody = GetEndIndexDesign(IndexLastAccessories);
                    bool IsCommandInBody = false;
                    for (int jj = i; jj <= EndIndexBody; jj++)
                    {
                        CellController BodyCell = GetCellControllerIndex(jj);
                        if (BodyCell.CurrentCellType == CellController.CellType.command)
                        {
                            IsCommandInBody = true;
                            break;
                        }
                    }
                    if (IsCommandInBody)
                    {
                        IndentLevel++;
                        switch (curTypeCommand)
                        {
                            case TypeDesigns.If:

                                retStr += "if(" + CurCommand.parametrs + "){";
                                
                                
                                break;
                            case TypeDesigns.Else:

                                retStr += "else{";
                                break;
                            case TypeDesigns.For:
                                retStr += "for(" + CurCommand.parametrs + "){" ;
                                
                                break;
                            case TypeDesigns.While:

                                retStr += "while(" + CurCommand.parametrs + "){";
                                break;
                            // Unlike in Parse, a DoWhile with commands still raises the indent and
                            // gets a closing brace, but it prints no header.
                            case TypeDesigns.DoWhile:
                                break;
                            case TypeDesigns.Function:
                                GetNumberFunction.Add(int.Parse(CurCommand.parametrs), i);
                                if (CountParsedFunctions == 0)
                                {
                                    retStr += NamePlayer+".main{";
                                }
                                else
                                {
                                    retStr += NamePlayer+ ".f" + CurCommand.parametrs + "{";

                                }
                                CountParsedFunctions++;
                                break;
                            default:
                                break;
                        }
                        // The leading comma only separates the index from the closer in the stack
                        // entry. The Split below strips it, so the closer printed is a line break,
                        // the outer indent and '}'.
                        strDel = ",\r\n";
                        for (int iF = 0; iF < (IndentLevel-1); iF++)
                        {
                            strDel += "\t";
                        }
                        st.Push(EndIndexBody + strDel+"}");
                    }
                    break;
                case CellController.CellType.command:
                    if (i != 0)
                    {
                        retStr += "\r\n";
                    }
                    for (int j = 0; j < IndentLevel; j++)
                    {
                        retStr += "\t";
                    }
                    string cellCommand = string.Empty;
                    // A "$n" parameter becomes a call to NamePlayer.fn. Any other parameter is
                    // parsed as a number and printed as a name of GalbeVia.Commands; an empty
                    // parameter would throw on [0].
                    if (curCellPar.ParamsCommand[0] == '$')
                    {
                        cellCommand = NamePlayer+".f" + curCellPar.ParamsCommand.Split('$')[1];
                    }
                    else
                    {
                        cellCommand = ((GalbeVia.Commands)int.Parse(curCellPar.ParamsCommand)).ToString();
                        
                    }
                    retStr += cellCommand;
                    break;
                default:
                    break;
            }
            while (st.Count > 0)
            {
                string[] number = st.Peek().Split(',');
                if (int.Parse(number[0]) == i)
                {
                    st.Pop();
                    // Each popped closer ends one design, so the indent for the following lines
                    // drops by one.
                    IndentLevel--;
                    retStr +=  number[1];
                }
                else
                {
                    break;
                }
            }

        }
        return retStr;
    }

}
