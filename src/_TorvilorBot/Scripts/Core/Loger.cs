/*
 * Keeps a local record of solved checks in Logs/cgf.cb under the application's data folder and
 * compares it with a list passed in from elsewhere. SearchID rebuilds the state by reading that
 * file, taking the player ID, the last event ID and the latest solution text for each check
 * number. Set then finds the numbers known locally but missing from the given list and passes
 * their solutions to SaveResult on the TGame object. SearchID has to run before Set for there to
 * be anything to compare.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
namespace GalbeVia
{
	public class Logs
	{
		
		/// <summary>
		/// Local and LocalSolve are parallel lists: LocalSolve[i] is the solution recorded for
		/// check number Local[i].
		/// </summary>
		List<Int32> Local = new List<Int32>();
		
		List<Int32> Net = new List<Int32>();
		// Результат решений локально
		List<string> LocalSolve = new List<string>();
		// ID игрока по ранее введенному в файл
		public int ID;
		//ID получаемого события
		public int ID_Event;
		
		// Номер строки в файле логов.Cg	- не используется
		public int Number_STR;
		
		// булевая переменная для получения ID игрока в ранее вводимом файле
		public bool StopSearchID;
		
		public List<Int32> Razn;

		public Logs ()
		{
			
			Local = new List<Int32> ();
			
			Net = new List<Int32> ();
			
			LocalSolve = new List<string> ();
			
			Number_STR = 0;
			
			StopSearchID = false;
			
		}

		public void AddLineDebugLocalFile (string AddLine)
		{
			// Appends one timestamped, tab-separated line to NetworkLogs.cb, creating the file if
			// needed. The file is opened and closed on every call.
			var path = Application.dataPath + "/NetworkLogs.cb";
			var writer = new StreamWriter (path, true);
			writer.WriteLine (DateTime.Now.ToString () + "\t" + AddLine);
			writer.Close ();
		}

		public void AddLineLocalFile (string AddLine)
		{
			if (!System.IO.Directory.Exists (Application.dataPath + "/Logs")) {
				
				System.IO.Directory.CreateDirectory (Application.dataPath + "/Logs");
				
			}
			
			var path = Application.dataPath + "/Logs/cgf.cb";
			
			var writer = new StreamWriter (path, true);
			
			writer.WriteLine (AddLine);

			writer.Close ();
		}

		//Ищем ID игрока в файле cb

		public void SearchID ()
		{
			
			Local = new List<Int32> ();
			
			Net = new List<Int32> ();
			
			LocalSolve = new List<string> ();
			
			Number_STR = 0;
			
			StopSearchID = false;
			
			string oSTR = string.Empty;
			
			if (!System.IO.Directory.Exists (Application.dataPath + "/Logs"))
			{
				System.IO.Directory.CreateDirectory (Application.dataPath + "/Logs");
			}
			// OpenOrCreate turns a missing file into an empty one, so the loop reads nothing and
			// the fields keep their reset values.
			StreamReader file = new StreamReader (new FileStream (Application.dataPath + "/Logs/cgf.cb", FileMode.OpenOrCreate));

			while (!file.EndOfStream)
			{

				oSTR = file.ReadLine ();
				string[] Row = oSTR.Split (' ');
				// Lines are split on single spaces and handled according to their first character.
				// Lines starting with '#' or any unlisted character are skipped.
				switch (oSTR [0])
				{
				case 'A':
					if (!StopSearchID)
					{
						ID = int.Parse (Row [1]);
					}
					break;
				case 'E':
					ID_Event = int.Parse (Row [1]);
					break;
				// For a '=' line, the second field is the check number and the seventh is the
				// solution. A repeated number overwrites the earlier solution, so only the last
				// one in the file is kept.
				case '=':
					int check = int.Parse (Row [1]);
					int curIndex = Local.IndexOf (check);
					if (curIndex != -1) {
						LocalSolve [curIndex] = Row [6];
					} else {
						Local.Add (check);
						LocalSolve.Add (Row [6]);
					}
					break;
				case '#':
					break;
				}
			}
			file.Close ();
		}

		public	void ReturnResult ()
		{

			ParserLogs NewLogins = new ParserLogs (Application.dataPath + "/Logs");
		}

		public	void Set (List<Int32> Result )
		{
			// Example: Local [3, 7, 9] with Result [7] gives Razn [3, 9], in Local's order, and
			// the solutions recorded for 3 and 9 are saved together with the player ID.
			Razn = new List<Int32> ();

			Net = Result;


			foreach (int item in Local) {
				if (Net.IndexOf (item) == -1) {
					Razn.Add (item);
				}
			}

			List<string> Solutions = new List<string> ();
			foreach (int i in Razn) {
				int index = Local.IndexOf (i);
				Solutions.Add (LocalSolve [index]);
			}

			if (Solutions.Count > 0) {
				UnityEngine.GameObject.Find ("TGame").GetComponent<TGame> ().SaveResult (Solutions, ID);
			}
		}
	}
}
