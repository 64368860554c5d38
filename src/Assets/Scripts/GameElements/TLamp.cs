using System;
using System.Collections.Generic;
using GalbeVia;
using UnityEngine;

/// <summary>
/// Игровой отдельный Элемент - лампа
/// Лампоцки
/// </summary>
public class TLamp : TGameObject
{
    // Конструктор лампы
    // Минимальный спсиок параметров
    public TLamp(Position CurPos, int IndPL)
    {
		// Дефолтные инициализации полей (Здесь позиция не важна)
		CurPosition = CurPos;
		IndexObject = IndPL;

		Type = TypeGameObject.tgoLamp;	
    }

    public override void Initial(ref Dictionary<string, string> PropertiesString)
    {
		// Сохранение параметров лампы		
        StartPosition = CurPosition;
		// Создание словаря	
		StartProperties = PropertiesString;
		// Запись свойств в исполняемый словарь		
		Properties = new Dictionary<string, string>(StartProperties);
        
		// Установка начального состояния
        active = true;
    }

    public override void ResetObject()
    {
        CurPosition = new Position(StartPosition);
        Properties = new Dictionary<string, string>(StartProperties);

        GA.GResetLevel(default(Position), Directions.dirNull);

        active = true;
    }

    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject)
    {
        if (active) {
			active = false;
            Properties["Active"] = Convert.ToInt32(active).ToString();

            (GA as GLamp).SetActive();
            return;
        }
        else {
            active = true;
            Properties["Active"] = Convert.ToInt32(active).ToString();

            (GA as GLamp).SetActive();
            return;
        }
        
    }
}
