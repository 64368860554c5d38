/*
 * Routes a message by mode: Simple and Network only write it to the Unity log, while Application
 * also logs a screenshot file name and captures a screenshot.
 */
using UnityEngine;
using System.IO;

namespace NorteRex {
	public class TORVILORDebug : MonoBehaviour
	{
		public enum DebugMode
		{
			Simple,
			Network,
			Application
		}
		public static void PrintMessage(DebugMode debugMode, string text)
		{
			switch (debugMode) {
				case DebugMode.Simple:
					Debug.Log(text);
					break;
				case DebugMode.Network:
					Debug.Log(text);
					break;
				case DebugMode.Application:
					if (!Directory.Exists(Application.dataPath + "/BugFolder"))
					{
						Directory.CreateDirectory(Application.dataPath + "/BugFolder");
					}
					// The same random number goes into the logged name and the captured file, so
					// 42 gives Screenshot_42.png in both.
					int ValueName = Random.Range(0, int.MaxValue);
					Debug.Log(text + " Скрин: Screenshot_" + ValueName + ".png");
					Application.CaptureScreenshot("BugFolder/Screenshot_" + ValueName + ".png");
					break;
			}
		}
	}

}
