using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Игра на уровне: память уровня, шаг программы, сохранение решений
/// </summary>
public class TGame : MonoBehaviour
{
    public bool BeginStep; // выполняется программа: память заблокирована
    public int CountMemoryCells; // ячеек памяти на уровне

    // Выполняется после MemoryController.Start
    void Start()
    {
        MemoryController Memory = GetComponent<Interface>().Memory;
        for (int i = 0; i < CountMemoryCells; i++)
        {
            GameObject Cell = Instantiate(Resources.Load("CellCommand"), Memory.transform.position, Memory.transform.rotation) as GameObject;
            Cell.transform.SetParent(Memory.transform);
        }
        Memory.Initial(CountMemoryCells);
    }

    // Сервера нет: решения, которых нет на сервере, дописываются с ID в свой файл
    public void SaveResult(List<string> Solutions, int ID)
    {
        StreamWriter writer = new StreamWriter(Application.dataPath + "/Results.cb", true);
        foreach (string Solution in Solutions)
        {
            writer.WriteLine(ID + "\t" + Solution);
        }
        writer.Close();
    }
}
