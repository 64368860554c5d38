/*
 * A level barrier that records its position, index and type, saves its starting properties for
 * resets, and does nothing when acted on.
 */
using System.Collections.Generic;
using GalbeVia;

/// <summary>
/// Игровой отдельный Элемент - преграда
/// </summary>
public class TBarrier : TGameObject
{
    public TBarrier(Position CurPos, int IndPL)
    {
        CurPosition = CurPos;
        IndexObject = IndPL;

        Type = TypeGameObject.tgoBarrier;
    }

    public override void Initial(ref Dictionary<string, string> PropertiesString)
    {
        // The start is the same Position instance as the current one; ResetObject builds a fresh
        // copy from it.
        StartPosition = CurPosition;
        StartProperties = PropertiesString;
        // The working dictionary is separate, so edits to Properties leave the saved start values
        // unchanged.
        Properties = new Dictionary<string, string>(StartProperties);
    }

    public override void ResetObject()
    {
        CurPosition = new Position(StartPosition);
        Properties = new Dictionary<string, string>(StartProperties);
    }

    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject)
    {
        return;
    }
}
