/*
 * Holds static helpers for files and directories: a recursive copy that skips targets at least as
 * new as their source, a recursive file search, and helpers that check or shorten path strings.
 * Both GetFileList overloads clear the shared static FileList, let RecursiveGetFileList fill it
 * depth-first, and copy it into a new array. FileList therefore holds the result of the last
 * search.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;
namespace Extensions.IO
{
	public class FileEx
	{
		public FileEx()
		{
		}

		/// <summary>
		/// Attributes are copied only when the target directory is newly created. An existing
		/// target file is overwritten only when the source is newer. Any error stops the copy and
		/// is thrown to the caller, and part of the tree may already be copied.
		/// </summary>
		public static void CopyDirectory(string srcDir, string destDir)
		{
			//コピー先のディレクトリがなければ作成する
			if (Directory.Exists(destDir) == false) {
				Directory.CreateDirectory(destDir);
				//属性もコピー
				File.SetAttributes(destDir, File.GetAttributes(srcDir));
			}

			//コピー先のディレクトリ名の末尾に"\"をつける
			if (destDir[destDir.Length-1] != Path.DirectorySeparatorChar)
				destDir = destDir + Path.DirectorySeparatorChar;

			try {
				//コピー元のディレクトリからディレクトリをコピーする	
				var dirs = Directory.GetDirectories(srcDir);
				foreach (var dir in dirs) {
					// Subdirectories are copied recursively before this directory's own files.
					CopyDirectory(dir, destDir + Path.GetFileName(dir));
				}

				//コピー元のディレクトリからファイルをコピーする
				var files = Directory.GetFiles(srcDir);
				foreach (var file in files) {
					//コピー先のファイル名の作成
					string destFile = destDir + Path.GetFileName(file);

					//読み取り専用が設定されているとError
					//ファイルのコピー
					if (File.Exists(destFile)) {
						var srcTime = File.GetLastWriteTime(file);
						var destTime = File.GetLastWriteTime(destFile);
						if (srcTime <= destTime) 
							continue;
					}
					File.Copy(file, destFile, true);
				}
			}
			catch {
				throw;
			}
		}

		/// <summary>
		/// Shared by every search; each GetFileList call clears it before filling it, and the
		/// public setter can replace it outright.
		/// </summary>
		private static List<string> fileList = new List<string>();

		public static List<string> FileList
		{
			get { return fileList; }
			set { fileList = value; }
		}

		/// <summary>
		/// Adds a directory's matching files before descending into its subdirectories; the pattern
		/// filters files only, and every subdirectory is walked.
		/// </summary>
		private static void RecursiveGetFileList(string path,string filepattern)
		{
			//ファイル一覧の取得
			var files = Directory.GetFiles(path, filepattern);
			
			//ファイル一覧をListに追加
			FileList.AddRange(files);

			//ディレクトリ一覧を取得
			var dirs = Directory.GetDirectories(path);
			
			//取得したサブディレクトリに対して再帰
			foreach (var dir in dirs)
				RecursiveGetFileList(dir ,filepattern);
		}

		public static string[] GetFileList(string path,string filepattern)
		{
			FileList.Clear();
			RecursiveGetFileList(path,filepattern);
			string[] ret = new string[FileList.Count];
			// The caller gets a copy, so later searches do not change the returned array.
			FileList.CopyTo(ret);

			return ret; 
		}

		public static string[] GetFileList(string path)
		{
			FileList.Clear();
			// The *.* pattern takes every file.
			RecursiveGetFileList(path,"*.*");
			string[] ret = new string[FileList.Count];
			FileList.CopyTo(ret);

			return ret; 
		}

		/// <summary>
		/// Trailing separators are removed first so a path ending in one still yields its last
		/// name; for example C:\dir\sub\ gives sub.
		/// </summary>
		public static string GetLastFileName(string path)
		{
			//最後の文字が"\"だったら、それを削る（途中に"\"がある場合は消えない）
			if (path[path.Length - 1] == Path.DirectorySeparatorChar)
				path = path.TrimEnd( Path.DirectorySeparatorChar);

			return Path.GetFileName(path);
		}

		/// <summary>
		/// 文字列がファイル名として有効であるか
		/// </summary>
		/// <param name="s"></param>
		/// <returns>
		///		-1	...ファイル名として有効な文字列でなかった
		///		0	...引数が空またはnull
		///		1	...ファイル名として完全に有効
		///	</returns>	
		public static int IsValidFileName(string s)
		{

			// 判定結果
			int result = 1;

			if (s == null) return 0;
			if (s == string.Empty) return 0;

			char[] invalidChars = Path.GetInvalidFileNameChars();

			foreach (char invalidChar in invalidChars)
			{
				if (s.IndexOf(invalidChar) >= 0)
				{
					// 判定結果
					result = -1;

					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Keeps the first part, then "...", then as many trailing parts as fit in count
		/// characters, including the part that crosses the limit; C:\longfolder\sub\x\file.txt with
		/// count 10 gives C:\...\sub\x\file.txt. A count below 8 throws.
		/// </summary>
		public static string OmitFileName(string filename, int count)
		{
			if (count < 8) throw new ArgumentException();
			if (filename.Length <= count) return filename;
				

			string[] items = filename.Split(Path.DirectorySeparatorChar);
			string seperator = Path.DirectorySeparatorChar.ToString();
			string head = items[0] + seperator + "..." + seperator;
			string tail = string.Empty;

			for (int i = items.Length - 1; i > 0; i--)
			{
				if (i == items.Length - 1)
					tail = items[i];
				else
					tail = items[i] + seperator + tail;

				if (tail.Length > count) break;
			}

			string temp = head + tail;
			// A length of filename.Length plus 4 means every part after the first was kept, so the
			// inserted "...\" would only lengthen the path and the original is returned.
			if (temp.Length == filename.Length + 4) return filename;

			return temp;
		}
	}
}
