/// <summary>
/// Игровой отдельный Элемент - телепорт
/// </summary>
using System.Collections.Generic;
using System;
using UnityEngine;
using GalbeVia;

/// <summary>
/// Teleport whose selected target is chosen from a comma-separated list of teleport names;
/// selecting it cycles to the next target and links the two in both directions.
/// </summary>
public class TTeleport : TGameObject
{
    public Position GetPosition;
    // Конструктор Телепорта
    // Минимальный спсиок параметров
    public TTeleport(Position CurPos, int IndPL)
    {
        // Дефолтные инициализации полей (Здесь позиция не важна)
        StartPosition = CurPos;
        CurPosition = new Position(StartPosition);
        IndexObject = IndPL;

        Type = TypeGameObject.tgoTeleport;
    }

    /// <summary>
    /// StartProperties keeps the passed dictionary, while Properties gets a fresh copy, so Action's
    /// edits to Direction leave the start values that ResetObject copies back unchanged.
    /// </summary>
    public override void Initial(ref Dictionary<string, string> PropertiesString)
    {
        // Сохранение параметров телепорта
        StartPosition = CurPosition;
        // Создание словаря	
        StartProperties = PropertiesString;

        // Запись свойств в исполняемый словарь		
        Properties = new Dictionary<string, string>(StartProperties);
    }

    /// <summary>
    /// Direction indexes the comma-separated MasNameTeleport list: "A,B,C" with Direction "1" gives
    /// "B"; a non-numeric or out-of-range Direction throws.
    /// </summary>
    public string GetIndexTeleport() {
        int ind = int.Parse(Properties["Direction"]);

        return Properties["MasNameTeleport"].Split(',')[ind];
    }

    public override void ResetObject()
    {
        CurPosition = new Position(StartPosition);
        Properties = new Dictionary<string, string>(StartProperties);

        GA.GResetLevel(default(Position), Directions.dirNull);
    }

    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject)
    {
        // Only actSelect is handled; any other action does nothing.
        switch (ActionObject) {
            case Actions.actSelect: {
                    //Получение массива телепортов, индекса и выставление нового
                    int ind = int.Parse(Properties["Direction"]);
                    ind++;
                    // Wraps the index around: with "A,B,C", Direction 2 becomes 3, which equals
                    // the length, so it returns to 0.
                    if (ind == Properties["MasNameTeleport"].Split(',').Length) {
                        ind = 0;
                    }
                    Properties["Direction"] = ind.ToString();


                    //Получение имени
                    string NameTeleport = GetIndexTeleport();

                    //Выставление координат
                    GA.DirectionObject = new Vector3(ArrayObject[NameTeleport].CurPosition.y, ArrayObject[NameTeleport].CurPosition.z, ArrayObject[NameTeleport].CurPosition.x);
                    // Each teleport's graphic is pointed at the other one, with the position's
                    // axes passed in (y, z, x) order.
                    ArrayObject[NameTeleport].GA.DirectionObject = new Vector3(CurPosition.y, CurPosition.z, CurPosition.x);

                    //Меняем цвет
                    (GA as GTeleport).SetColor(ArrayObject[GetIndexTeleport()].GA.BasicColor);

                    break;
                }
        }
    }
}
