/*
 * Tests the log files, ID and solution parsing, result saving, debug output and the LoopInfo stick
 * index. Each test loads a scene, points Application.dataPath at a new temporary folder and
 * captures Console.Error. Dispose restores the error stream and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalbeVia;
using NorteRex;
using UnityEngine;
using Xunit;

// Логи, отладочный вывод и LoopInfo; данные игры во временной папке
public class LogsTests : IDisposable
{
    /// <summary>
    /// Debug.Log writes to Console.Error, so this writer collects the engine log for the
    /// assertions.
    /// </summary>
    StringWriter Log = new StringWriter();
    TextWriter Error = Console.Error;

    public LogsTests()
    {
        Scene.Load(1);
        // Every file the code writes lands in this test's own folder, so tests cannot see each
        // other's logs or results.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetError(Log);
    }

    public void Dispose()
    {
        Console.SetError(Error);
        Directory.Delete(Application.dataPath, true);
    }

    static string Results()
    {
        string path = Application.dataPath + "/Results.cb";
        // A missing Results.cb reads as the empty string, meaning nothing was saved.
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    // ID, событие, решения задач 1 и 2, задача 1 решена заново
    static Logs WriteLog()
    {
        // Writes the login ID 42, the event 7, two solutions for task 1, one for task 2, and a "#
        // 1" line. SearchID then reads them back.
        Logs Logs = new Logs();
        foreach (string Line in new string[] { "A 42", "E 7", "= 1 a b c d F,F", "# 1", "= 2 a b c d L", "= 1 a b c d R,F" })
        {
            Logs.AddLineLocalFile(Line);
        }
        Logs.SearchID();
        return Logs;
    }

    [Fact]
    public void LinesAreWrittenToBothFiles()
    {
        Logs Logs = new Logs();
        Logs.AddLineLocalFile("A 1");
        Logs.AddLineLocalFile("E 2");
        Logs.AddLineDebugLocalFile("sent");

        // Ordinary lines go to Logs/cgf.cb unchanged. Debug lines go to NetworkLogs.cb after a
        // tab-separated prefix.
        Assert.Equal(new[] { "A 1", "E 2" }, File.ReadAllLines(Application.dataPath + "/Logs/cgf.cb"));
        Assert.EndsWith("\tsent", File.ReadAllText(Application.dataPath + "/NetworkLogs.cb").TrimEnd());
    }

    [Fact]
    public void SearchIdReadsIdEventAndLastSolutions()
    {
        // лог еще не писался: пусто, без исключения
        Logs Fresh = new Logs();
        Fresh.SearchID();
        Assert.Equal(0, Fresh.ID);

        Logs Logs = WriteLog();

        Assert.Equal(42, Logs.ID);
        Assert.Equal(7, Logs.ID_Event);
        // An empty server list saves every task, keeping only the last solution of each: task 1's
        // "R,F" replaces "F,F". Each line is "ID\tsolution".
        Logs.Set(new List<int>());
        Assert.Equal("42\tR,F\n42\tL\n", Results());
    }

    [Fact]
    public void SetSavesOnlyTasksTheServerLacks()
    {
        Logs Logs = WriteLog();

        Logs.Set(new List<int> { 1, 2 });
        Assert.Equal("", Results());

        // The server already has task 1, so Razn holds just task 2 and only "L" is saved.
        Logs.Set(new List<int> { 1 });
        Assert.Equal(new List<int> { 2 }, Logs.Razn);
        Assert.Equal("42\tL\n", Results());
    }

    [Fact]
    public void ReturnResultParsesLogsFolder()
    {
        // папки логов еще нет
        new Logs().ReturnResult();
        // Without a Logs folder, the parser returns no IDs.
        Assert.Empty(new ParserLogs(Application.dataPath + "/Logs").Logins);

        WriteLog();
        File.WriteAllLines(Application.dataPath + "/Logs/old.cb", new[] { "E 1", "A 5" });

        new Logs().ReturnResult();
        List<int> Logins = new ParserLogs(Application.dataPath + "/Logs").Logins;
        // The order of files in the folder is not fixed, so the IDs from cgf.cb (42) and old.cb
        // (5) are sorted before comparing.
        Logins.Sort();
        Assert.Equal(new List<int> { 5, 42 }, Logins);
    }

    [Fact]
    public void PrintMessageLogsAndSavesScreenshot()
    {
        TORVILORDebug.PrintMessage(TORVILORDebug.DebugMode.Simple, "simple");
        TORVILORDebug.PrintMessage(TORVILORDebug.DebugMode.Network, "network");
        TORVILORDebug.PrintMessage(TORVILORDebug.DebugMode.Application, "bug");

        string[] Lines = Log.ToString().Split(Environment.NewLine);
        Assert.Equal("simple", Lines[0]);
        Assert.Equal("network", Lines[1]);
        // An Application-mode message gets " Скрин: " and a screenshot name appended, and exactly
        // that file appears in BugFolder.
        Assert.StartsWith("bug Скрин: Screenshot_", Lines[2]);
        string Screenshot = Lines[2].Substring("bug Скрин: ".Length);
        Assert.Equal(new[] { Path.Combine(Application.dataPath, "BugFolder", Screenshot) }, Directory.GetFiles(Application.dataPath + "/BugFolder"));
    }

    [Fact]
    public void ClosingStickIndexIsItsCellIndex()
    {
        GameObject Panel = new GameObject();
        for (int i = 0; i < 3; i++)
        {
            new GameObject().transform.SetParent(Panel.transform);
        }
        GameObject Stick = new GameObject();
        Stick.transform.SetParent(Panel.transform.GetChild(2));
        LoopInfo Info = Panel.AddComponent<LoopInfo>();
        Info.closingStick = Stick.transform;

        // The index is the sibling index of the cell holding the stick, so moving that cell to the
        // front gives 0.
        Assert.Equal(2, Info.GetClosingStickIndex());
        Panel.transform.GetChild(2).SetSiblingIndex(0);
        Assert.Equal(0, Info.GetClosingStickIndex());
    }
}
