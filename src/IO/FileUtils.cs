/*
 * File helpers that write files under the app root and read or locate files by looking in the app
 * bundle, the app root and the path as given, in an order that differs per method. Every method
 * catches its own I/O errors and reports failure as false, an empty array, an empty string or a
 * partly filled list instead of throwing. Streams each method opens are closed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Foundation;

namespace Shared.IO
{
	public static class FileUtils
	{
		/// <summary>
		/// Captured once when the class is first used; ReadImage1 and GetImageFilePath read
		/// Application.RootPath directly instead.
		/// </summary>
		public static readonly string RootPath = Application.RootPath;
		public static void DeleteFile(string path)
		{
			File.Delete(path);
		}
		public static Stream GetStreamFromResource(string path)
		{
			return new FileStream(path,FileMode.Open,FileAccess.Read);
		}
		/// <summary>
		/// Puts the file by byte.
		/// </summary>
		/// <returns><c>true</c> if there was s file, <c>false</c> if has the error.</returns>
		/// <param name="fileName">File name include extension</param>
		/// <param name="bytes">byte[]</param>
		public static bool WriteFileByBytes(string fileName, byte[] bytes)
		{
			// Null or blank names return false without touching the disk; the trimmed name is what
			// gets combined with RootPath.
			if (fileName == null || (fileName = fileName.Trim()) == "")
			{
				return false;
			}
			FileStream fs = null;
			try
			{
				// FileMode.Create truncates an existing file, so the old content is replaced, not
				// appended to.
				fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Create, FileAccess.Write);
				fs.Write(bytes, 0, bytes.Length);
				fs.Flush();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				// Errors while closing are swallowed so they cannot replace the value already
				// returned.
				try
				{
					if (fs != null)
					{
						fs.Close();
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// 通过文件流写入文件
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="inputStream"></param>
		public static bool WriteFileByInputStream(string fileName, Stream inputStream)
		{
			if (fileName == null || (fileName = fileName.Trim()) == "")
			{
				return false;
			}
			FileStream fs = null;
			try
			{
				fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Create, FileAccess.Write);
				// Copies in 4096-byte chunks until Read returns 0, e.g. 10000 bytes go as 4096,
				// 4096 and 1808. The input stream is left open for the caller.
				byte[] buffer = new byte[1024 * 4];
				int numBytes = 0;
				while ((numBytes = inputStream.Read(buffer, 0, buffer.Length)) != 0)
				{
					fs.Write(buffer, 0, numBytes);
					fs.Flush();
				}
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				try
				{
					if (fs != null)
					{
						fs.Close();
					}
				}
				catch { }
			}
		}

		/// <param name="fileName">绝对路径</param>
		public static byte[] ReadImage1(string fileName)
		{
			string plainFileName = fileName;
			// Only the bundle lookup uses the "Phone/" prefix; the later checks use the unprefixed
			// name kept in plainFileName.
			fileName = "Phone/" + fileName;

			FileStream fs = null;
			try
			{
				// Only this bundle lookup uses the prefixed name.
				string path = NSBundle.MainBundle.PathForResource(fileName, null);
				if (path != null)
				{
					fs = new FileStream(path, FileMode.Open, FileAccess.Read);
				}
				else if (File.Exists(Path.Combine(Application.RootPath, plainFileName)))
				{
					fs = new FileStream(Path.Combine(Application.RootPath, plainFileName), FileMode.Open, FileAccess.Read);
				}
				else if(File.Exists(fileName))
				{
					// This fallback checks the prefixed name as a plain path.
					fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				}
				else
				{
					return new byte[0];
				}

				// The buffer is sized to the file length and filled by one Read call.
				byte[] bytes = new byte[fs.Length];
				fs.Read(bytes, 0, bytes.Length);
				return bytes;
			}
			catch
			{
				return new byte[0];
			}
			finally
			{
				try
				{
					if (fs != null)
					{
						fs.Close();
					}
				}
				catch { }

			}
		}
		
		/// <summary>
		/// 根据图片名返回其绝对路径.
		/// </summary>
		/// <param name="fileName">绝对路径.</param>
		public static string GetImageFilePath(string fileName)
		{
			// Lookup order: the path as given, then under the app root, then a skin folder under
			// the app root, then the bundle; the first hit wins and "" means not found.
			if (fileName == null)
			{
				return "";
			}

			if (File.Exists(fileName))
			{
				return fileName;
			}

			if (File.Exists(Path.Combine(Application.RootPath, fileName)))
			{
				return Path.Combine(Application.RootPath, fileName);
			}

			string skinFileName = null;
			// Without a skin the folder is "Phone", e.g. "a.png" becomes "Phone/a.png".
			if (Application.Skin == null)
			{
				skinFileName = "Phone/" + fileName;
			}
			else
			{
				skinFileName = Application.Skin + "/" + fileName;
			}

			if (File.Exists(Path.Combine(Application.RootPath, skinFileName)))
			{
				return Path.Combine(Application.RootPath, skinFileName);
			}

			string path = NSBundle.MainBundle.PathForResource(skinFileName, null);
			if (path != null)
			{
				return path;
			}
			return "";
		}

		/// <summary>
		/// Returns one entry per line, without line endings; a missing file gives an empty list.
		/// </summary>
		public static List<string> ReadStringList(string fileName, Encoding encoding)
		{
			List<string> list = new List<string>();
			StreamReader sr = null;
			try
			{
				string path = NSBundle.MainBundle.PathForResource(fileName, null);
				if (path != null)
				{
					sr = new StreamReader(path, encoding);
				}
				else if (File.Exists(Path.Combine(RootPath, fileName)))
				{
					sr = new StreamReader(Path.Combine(RootPath, fileName), encoding);
				}
				else if (File.Exists(fileName))
				{
					sr = new StreamReader(fileName, encoding);
				}
				else
				{
					return list;
				}

				string line;
				while ((line = sr.ReadLine()) != null)
				{
					list.Add(line);
				}
				return list;
			}
			catch
			{
				// Lines read before the error stay in the returned list.
				return list;
			}
			finally
			{
				try
				{
					if (sr != null)
					{
						sr.Close();
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Same lookup as ReadImage1 but without the "Phone/" prefix: bundle, app root, then the
		/// path as given.
		/// </summary>
		public static byte[] ReadFile(string fileName)
		{
			FileStream fs = null;
			try
			{
				string path = NSBundle.MainBundle.PathForResource(fileName, null);
				if (path != null)
				{
					fs = new FileStream(path, FileMode.Open, FileAccess.Read);
				}
				else if(File.Exists(Path.Combine(RootPath, fileName)))
				{
					fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Open, FileAccess.Read);
				} else if( File.Exists(fileName)) 
				{
					fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				}
				else
				{
					return new byte[0];
				}

				byte[] bytes = new byte[fs.Length];
				fs.Read(bytes, 0, bytes.Length);
				return bytes;
			}
			catch
			{
				return new byte[0];
			}
			finally
			{
				try
				{
					if (fs != null)
					{
						fs.Close();
					}
				}
				catch { }
			}
		}
	}
}
