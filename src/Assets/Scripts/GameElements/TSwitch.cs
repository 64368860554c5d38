/*
 * A switch element that does nothing when acted on directly and instead, through ApplySwitch,
 * passes an action to another object named in its properties. Initial must run before ResetObject
 * or ApplySwitch, because it fills StartProperties and the working Properties copy. Turret targets
 * get a command parsed from a number; any other target gets an action mapped from text.
 */
using System;
using System.Collections.Generic;
using GalbeVia;
using UnityEngine;

public class TSWitch : TGameObject
{
    // Конструктор выключателя
    // Минимальный спсиок параметров
    public TSWitch(Position CurPos, int IndPL)
    {
        // Дефолтные инициализации полей (Здесь позиция не важна)
        CurPosition = CurPos;
        IndexObject = IndPL;

        Type = TypeGameObject.tgoSwitch;
    }

    public override void Initial(ref Dictionary<string, string> PropertiesString)
    {
        // Сохранение параметров выключателя
        StartPosition = CurPosition;
        // Создание словаря	
        StartProperties = PropertiesString;

        // Запись свойств в исполняемый словарь		
        Properties = new Dictionary<string, string>(StartProperties);
    }

    public override void ResetObject()
    {
        CurPosition = new Position(StartPosition);
        // A fresh copy, so changes made during play never reach StartProperties.
        Properties = new Dictionary<string, string>(StartProperties);
    }

    /// <summary>
    /// Empty on purpose, so the switch works only through ApplySwitch.
    /// </summary>
    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject)
    {
        //нельзя будет нажать выключатель
        return;
    }

    public void ApplySwitch(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject)
    {
        // Indexing throws KeyNotFoundException if this key, or the named object, is absent.
        string ID = Properties["AssociatedObjectName"];
        if (!(ArrayObject[ID] is TTurret))
        {
            // Text other than the three cases leaves actNone, which is still sent to the target.
            Actions ActOb = Actions.actNone;
            switch (Properties["Action"])
            {
                case "TurnOn":
                    {
                        ActOb = Actions.actTurnOn;
                        break;
                    }
                case "Select":
                    {
                        ActOb = Actions.actSelect;
                        break;
                    }
                case "Use":
                    {
                        ActOb = Actions.actUse;
                        break;
                    }
            }
            ArrayObject[ID].Action(ref Map, ref ArrayObject, ActOb);
        }
        else
        {
            //изменилась команда для туррели
            (ArrayObject[ID] as TTurret).ActionCommand(ref Map, ref ArrayObject, (Commands)int.Parse(Properties["ActionCommand"]));//команду на выполнение
        }
    }
}
