/// <summary>
/// Игровой отдельный Элемент - ресурс
/// Artifacts
/// </summary>
using System;
using System.Collections.Generic;
using GalbeVia;
using UnityEngine;

public class TResource : TGameObject {
    // Конструктор ресурса
    // Минимальный спсиок параметров
    public TResource(Position CurPos, int IndPL) {
        // Дефолтные инициализации полей (Здесь позиция не важна)
        CurPosition = CurPos;
		IndexObject = IndPL;

        Type = TypeGameObject.tgoResource;
    }

    public override void Initial(ref Dictionary<string, string> PropertiesString) {    
        // Сохранение параметров ресурса
        StartPosition = CurPosition;
        // Создание словаря	
        StartProperties = PropertiesString;
    
        // Запись свойств в исполняемый словарь		
        Properties = new Dictionary<string, string>(StartProperties);
    }

    public override void ResetObject() {
        CurPosition = new Position(StartPosition);
        Properties = new Dictionary<string, string>(StartProperties);

        GA.GResetLevel(default(Position), Directions.dirNull);
    }

    public override void Action(ref TMap Map, ref Dictionary<string, TGameObject> ArrayObject, Actions ActionObject = Actions.actNone) {
        (GA as GResource).Pick();
    }
}
