/*
 * Writes lines to log.txt in the working directory through one shared StreamWriter, opened on
 * first access to Instance. CloseText closes the writer, and CreateLog opens a new one, which
 * replaces the file's contents.
 */
namespace PSNv3
{
	using System;
	using System.IO;

	public class LogTEST
	{
		private static LogTEST instance = null;
		public static bool open = false;
		private static object lockObj = new object();
		private StreamWriter sw;
		
		private LogTEST()
		{
			instance = this;
			sw = File.CreateText(@"log.txt");
			open = true;
		}
		
		public static LogTEST Instance
	    {
		    get 
		    {
				if (instance == null)
				{
		               instance = new LogTEST();
				}

				return instance;
		    }
	    }
		
		public void CreateLog(){
			if(!(open)){
				sw = File.CreateText(@"log.txt");
				open = true;
			}
		}
		
		public void WriteText(string mes){
			// Each line ends with Environment.TickCount, the milliseconds since the system
			// started, giving entries a relative time.
			mes = mes + "   :   " + Environment.TickCount.ToString();
			sw.WriteLine(mes);
		}
		
		public void CloseText(){
			sw.Close();
			open = false;
		}
	}
}
