/*
 * Player robots: TPlayer records position, index and type (human unless given), keeps the start
 * position and properties, and on reset also moves its view back and turns it; TEnergyBot and
 * TScout only fix the type.
 */
using System.Collections.Generic;
using GalbeVia;

/// <summary>
/// Игровой отдельный Элемент - робот игрока (Human, Picker)
/// </summary>
public class TPlayer : TGameObject
{
    public TPlayer(Position CurPos, int IndPL, TypeGameObject TypePL = TypeGameObject.tgoHuman)
    {
        CurPosition = CurPos;
        IndexObject = IndPL;

        Type = TypePL;
    }

    public override void Initial(ref Dictionary<string, string> PropertiesString)
    {
        StartPosition = CurPosition;
        StartProperties = PropertiesString;
        Properties = new Dictionary<string, string>(StartProperties);

        active = true;
    }

    public override void ResetObject()
    {
        CurPosition = new Position(StartPosition);
        Properties = new Dictionary<string, string>(StartProperties);

        // Properties["Direction"] must hold a direction number, and GA must be set: "3" is
        // dirSouth, which GObject turns (3 - 2) * 90 = 90 degrees about Y; a missing key throws.
        GA.GResetLevel(StartPosition, (Directions)int.Parse(Properties["Direction"]));

        active = true;
    }

    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject)
    {
        return;
    }
}

public class TEnergyBot : TPlayer
{
    public TEnergyBot(Position CurPos, int IndPL) : base(CurPos, IndPL, TypeGameObject.tgoEnergyBot)
    {
    }
}

public class TScout : TPlayer
{
    public TScout(Position CurPos, int IndPL) : base(CurPos, IndPL, TypeGameObject.tgoScout)
    {
    }
}
