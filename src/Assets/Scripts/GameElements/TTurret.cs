using System.Collections.Generic;
using GalbeVia;

/// <summary>
/// Игровой отдельный Элемент - турель
/// </summary>
public class TTurret : TPlayer
{
    public Commands CurCommand; // команда, которую выполняет турель

    public TTurret(Position CurPos, int IndPL) : base(CurPos, IndPL, TypeGameObject.tgoTurret)
    {
    }

    // Выключатель меняет команду турели
    public void ActionCommand(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Commands Command)
    {
        CurCommand = Command;
    }
}
