// Заглушка движка Unity (stand-in for the Unity engine): Resources, Debug, Application, Random, Input.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }

        // Для хоста: ассет (префаб, материал), загруженный под своим именем; префаб уходит со сцены
        public static void Add(Object asset)
        {
            assets[asset.name] = asset;
            if (asset is GameObject prefab)
            {
                prefab.RemoveFromScene();
            }
        }
    }

    // Лог движка пишется в поток ошибок
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        // Папка данных игры; хост задает свою
        public static string dataPath = Directory.GetCurrentDirectory();

        // Рендера нет: пишется пустой снимок 1x1
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(dataPath, filename), System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Input
    {
        // Для хоста: кнопка мыши, нажатая в этом кадре (-1: ни одной)
        public static int mouseButtonDown = -1;

        public static bool GetMouseButtonDown(int button)
        {
            return button == mouseButtonDown;
        }
    }
}
