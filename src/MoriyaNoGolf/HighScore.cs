/*
 * Keeps the high score as a string, stored in isolated storage when that works and in a static
 * field otherwise. ReadHighScore opens the file and takes its first line, or the default if there
 * is none. On any exception it switches to memory mode and returns the last in-memory value.
 * WriteOutHighScore then writes _highestScore to whichever store the last read chose.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace MoriyaNoGolf
{
	public class HighScore
	{
		// ハイスコア
		//----------------------
		private const string DefaultValue = "100,000";
		private static string inMemoryScore = DefaultValue;
		private static bool IsIsolatedStorageEnabled = false;

		public static readonly string _fileName = "TohoTewireisen_highscore.txt";
		public static string _highestScore;

		public static void WriteOutHighScore()
		{
			if ( IsIsolatedStorageEnabled )
			{
				using ( IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication() )
				{
					using ( IsolatedStorageFileStream isoFileStream = new IsolatedStorageFileStream( _fileName, FileMode.OpenOrCreate, isoFile ) )
					{
						using ( StreamWriter writer = new StreamWriter( isoFileStream ) )
						{
							writer.WriteLine( _highestScore );
						}
					}
				}
			}
			else
			{
				// In memory mode the value lasts only while the process runs, and the next failed
				// read returns it.
				inMemoryScore = _highestScore;
			}
		}

		/// <summary>
		/// Call this before WriteOutHighScore, since it is the only place that enables storage; any
		/// exception falls back to the score kept in memory.
		/// </summary>
		public static string ReadHighScore()
		{
			try
			{
				IsIsolatedStorageEnabled = true;
				using ( IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication() )
				{
					using ( IsolatedStorageFileStream isoFileStream = new IsolatedStorageFileStream( _fileName, FileMode.OpenOrCreate, isoFile ) )
					{
						using ( StreamReader reader = new StreamReader( isoFileStream ) )
						{
							var readdata = reader.ReadLine();
							// A newly created, empty file gives null here, so a first run reports
							// the default.
							if ( readdata != null )
							{
								_highestScore = readdata;
							}
							else
							{
								_highestScore = DefaultValue;
							}
						}
					}
				}
			}
			catch
			{
				IsIsolatedStorageEnabled = false;
				_highestScore = inMemoryScore;
			}
			return _highestScore;
		}
	}
}
