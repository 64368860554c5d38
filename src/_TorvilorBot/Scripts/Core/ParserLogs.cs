/*
 * Collects player IDs from a folder of logs. Every line of every file that starts with "A" adds
 * the int after the first space to Logins. A missing folder gives an empty list.
 */
using System.Collections.Generic;
using System.IO;

namespace GalbeVia
{
	// Разбор папки логов: ID игроков из строк 'A'
	public class ParserLogs
	{
		public List<int> Logins = new List<int> ();

		public ParserLogs (string Folder)
		{
			foreach (string path in Directory.Exists (Folder) ? Directory.GetFiles (Folder) : new string[0]) {
				foreach (string oSTR in File.ReadAllLines (path)) {
					if (oSTR.StartsWith ("A")) {
						Logins.Add (int.Parse (oSTR.Split (' ') [1]));
					}
				}
			}
		}
	}
}
