using UnityEngine;

/// <summary>
/// Контроллер обтекания For,While
/// </summary>
public class LoopInfo : MonoBehaviour
{
    public type curType = type.typeFor; //текущий тип
	//For, While
    public int length = 0; 
    public int retryCount = 0; //счетчик циклов
    public string Condition; //условие для выполнения
	//IfElse
    public int elseLength = 0; //число команд Else
	//Func
    public int funcStartIndex;
    public Transform closingStick;
    public bool includeElse = false;
    public int funcID; //ID функции
    /// <summary>
    /// Тип цикла
    /// </summary>
    public enum type
    {
        typeFor,
        typeWhile,
        typeDoWhile,
        typeIf,
        typeElse,
		typeFunc
    }

    public int GetClosingStickIndex()
    {
        return closingStick.parent.GetSiblingIndex();
    }
}
