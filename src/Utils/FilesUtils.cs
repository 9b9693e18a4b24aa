/*
 * Wraps System.IO for the game's file handling: it reads and writes files under
 * Application.persistentDataPath, lists, copies and deletes files and directories, and rewrites
 * paths between absolute, project ("Assets/...") and resource-relative forms. Paths are turned to
 * the OS separator before they reach System.IO and are returned with '/' separators, so callers
 * can mix both styles. The local-file helpers join persistentDataPath and the given name by plain
 * concatenation, so names must start with '/'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Shared;
using UnityEngine;

namespace Utils
{
	public static class FilesUtils
	{
		const char UNIX_STYLE_DELIMITER = '/';
		const char WINDOWS_STYLE_DELIMITER = '\\';

		public const string UNITY3D_EXT = "unity3d";
		public const string BINARY_EXT  = "bytes";
		
		public const string RESOURCES_RELATIVE_PATH = "Assets/BundlesResources/Content";
		public const string RESOURCES_DIR = "BundlesResources/Content";
		public const string ASSETS_DIR = "Assets";

		public static string ReadLocalFile(string fileName)
		{
			// Returns null rather than throwing when the file is absent; for example, "/save.json"
			// resolves to persistentDataPath + "/save.json".
			FileInfo sourceFile = new FileInfo(Application.persistentDataPath + fileName);
			
			if (sourceFile.Exists)
			{
				return ReadAllText(sourceFile.FullName);
			}

			return null;
		}
		
		public static byte[] ReadLocalFileBytes(string fileName)
		{
			FileInfo sourceFile = new FileInfo(Application.persistentDataPath + fileName);
			
			if (sourceFile.Exists)
			{
				return ReadAllBytes(sourceFile.FullName);
			}
			
			return null;			
		}

        /// <summary>
        /// Scans only the top level of dirPath and skips Unity ".meta" files. It returns the name,
        /// with extension, of the first file whose text before the first dot equals fileName:
        /// "icon" matches "icon.png" but not "icon2.png". Returns null if the directory is missing
        /// or nothing matches.
        /// </summary>
        public static string SearchFullFileNameByName(string dirPath, string fileName)
        {
            if (!Directory.Exists(dirPath))
                return null;
            
            var files = Directory.GetFiles(dirPath);

            foreach (var file in files)
            {
                string _fullFileName = null;
                // Takes the part after the last separator, using backslash when one is present, so
                // both Windows and Unix listings work.
                if (file.IndexOf("\\") > -1)
                {
                    var _pathParts = file.Split(new[] { "\\" }, StringSplitOptions.None);
                    _fullFileName = _pathParts[_pathParts.Length-1];
                }
                else
                {
                    var _fullPath = file.Split(new[] { "/" }, StringSplitOptions.None);
                    _fullFileName = _fullPath[_fullPath.Length-1];
                }
                    
                var _fileNameParts = _fullFileName.Split('.');
                var _fileExt = _fileNameParts.Last();

				if (_fileExt == "meta")
				{
					continue;
				}
				
                if (_fileNameParts[0] == fileName)
                {
                    return _fullFileName;
                }
            }

            return null;
        }
		
		public static void CopyStreamTo(this Stream input, Stream output)
		{
			// Copies in 32 KB chunks until Read returns 0; neither stream is rewound, flushed or
			// closed.
			byte[] buffer = new byte[32768];
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, read);
			}
		}
		
		/// <summary>
		/// Returns the text after the last dot, or the whole string when there is no dot.
		/// </summary>
		public static string GetFileExtension(string filePath)
		{
			return filePath.Split('.').Last();
		}

		public static string CombinePath(this string path, string addedPath)
		{
			// Path.Combine returns addedPath alone when it is rooted; any backslashes in the
			// result become '/'.
			return ConvertToUnixPathDelimiters(Path.Combine(path, addedPath));
		}

		private static string ConvertToUnixPathDelimiters(string path)
		{
			return path.Replace(WINDOWS_STYLE_DELIMITER, UNIX_STYLE_DELIMITER);
		}

		public static string[] GetDirectories(string path)
		{
			string[] paths = Directory.GetDirectories(ConvertToOsPathDelimiters(path));

			return paths.Select(x => {return ConvertToUnixPathDelimiters(x);}).ToArray();
		}
		
		private static string ConvertToOsPathDelimiters(string path)
		{
			return path.Replace(UNIX_STYLE_DELIMITER, Path.DirectorySeparatorChar).Replace(WINDOWS_STYLE_DELIMITER, Path.DirectorySeparatorChar);
		}
		
		/// <summary>
		/// Drops the last '/'-separated element, so "a/b/c.txt" gives "a/b"; unlike
		/// GetParentDirPath, it does not return null for a single element.
		/// </summary>
		public static string GetDirectoryPathFromFilePath(string path)
		{
			string[] pathElements = ConvertToUnixPathDelimiters(path).Split('/');
			return pathElements.SubArray(0, pathElements.Length - 1).Join('/');
		}
		
		public static string GetParentDirPath(string path)
		{
			string[] pathElements = ConvertToUnixPathDelimiters(path).Split('/'); 
			
			// Returns null when there is no '/' at all, for example for "file.txt".
			return pathElements.Length > 1 ? pathElements.SubArray(0, pathElements.Length - 1).Join('/') : null;
		}

		/// <summary>
		/// Cuts everything up to the resources folder and everything from the first dot on, so
		/// "Assets/BundlesResources/Content/Ships/hull.prefab" gives "Ships/hull".
		/// AbsoluteToUnityResourcesFile cuts at the last dot instead.
		/// </summary>
		public static string UnityProjectToResourcesFile(string file)
		{
			var res = UnityProjectToResourcesPath(file);
			return RemoveForwardSlash(res.Split('.')[0]);
		}
		
		public static bool IsUnityResourceFile(string file)
		{
			// Matches the resources folder anywhere in the string, written with '/' separators.
			return file.IndexOf(RESOURCES_RELATIVE_PATH) > -1;
		}
		
		public static string GetDirectoryName(string path)
		{
			return ConvertToUnixPathDelimiters(path).Split('/').Last();
		}
		
		public static void DeleteFile(string path)
		{
			File.Delete(ConvertToOsPathDelimiters(path));
		}
		
		public static void CopyFile(string source, string destination)
		{
			source		= ConvertToOsPathDelimiters(source);
			destination = ConvertToOsPathDelimiters(destination);
			
			File.Copy(source, destination);
		}
		
		/// <summary>
		/// Splits only on '/' and removes just the last extension: "a/b.tar.gz" gives "b.tar", and
		/// "a/README" gives "README".
		/// </summary>
		public static string GetFileName(string filePath)
		{
			string[] parts = filePath.Split('/');
			
			string[] fileNameParts = parts.Last().Split('.');
			
			string[] localFileNameParts = fileNameParts.Length > 1 ? fileNameParts.SubArray(0, fileNameParts.Length - 1) : fileNameParts;
			
			return string.Join(".", localFileNameParts);
		}
				
		/// <summary>
		/// Recreates fromDir's tree under toDir, creating each target directory even when it ends
		/// up empty. Search patterns filter files at every level, but every subdirectory is
		/// descended. A file that matches several patterns is listed once per pattern, so with
		/// overwrite false the repeated copy throws because the target already exists.
		/// </summary>
		public static void CopyDirectoryContent(string fromDir, string toDir, bool overwrite = false, string[] searchPatterns = null)
		{
			// Check if the target directory exists, if not, create it.
			if (Directory.Exists(toDir) == false)
			{
				Directory.CreateDirectory(toDir);
			}
			
			DirectoryInfo directory = new DirectoryInfo(fromDir);
			
			FileInfo[] files;
			DirectoryInfo[] subDirs;
			
			if (searchPatterns == null)
			{
				files   = directory.GetFiles();
				subDirs = directory.GetDirectories();
			}
			else
			{
				files = new FileInfo[0];
							
				foreach (string pattern in searchPatterns)
				{
					files = files.Concat(directory.GetFiles(pattern));
				}
				
				subDirs = directory.GetDirectories();
			}
            
			foreach (FileInfo file in files)
			{
				string newPath = Path.Combine(toDir, file.Name);
				file.CopyTo(newPath, overwrite);
			}

            foreach (DirectoryInfo subDir in subDirs)
			{
				string tempPath = System.IO.Path.Combine(toDir, subDir.Name);
				CopyDirectoryContent(subDir.FullName, tempPath, overwrite, searchPatterns);
			}
		}

		public static string AbsoluteToUnityResourcesFile(string file)
		{
			var res = AbsoluteToUnityResourcesPath(file);
			int extensionIndex = res.LastIndexOf('.');
			if (extensionIndex != -1)
				return res.Remove(extensionIndex);
			return res;
		}

		public static string AbsoluteToUnityResourcesPath(string file)
		{
			file = ConvertToUnixPathDelimiters(file);

			string resourceDirectory = CombinePath(Application.dataPath, RESOURCES_DIR);

			// Keeps what follows the resources folder under Application.dataPath: with dataPath
			// "/proj/Assets", "/proj/Assets/BundlesResources/Content/Ui/icon.png" gives
			// "Ui/icon.png".
			string localFile = file.Substring(file.IndexOf(resourceDirectory) + resourceDirectory.Length);
			return RemoveForwardSlash(localFile);
		}

		public static string AbsoluteToUnityProjectPath(string file)
		{
			file = ConvertToUnixPathDelimiters(file);

			string projectDir = Application.dataPath;

			int projDirStart = file.IndexOf(projectDir);

			// Replaces everything through dataPath with "Assets", so "/proj/Assets/Ui/x.png"
			// becomes "Assets/Ui/x.png".
			return ASSETS_DIR + file.Substring(projDirStart + projectDir.Length);
		}

		public static string[] GetFilesRecursive(string path, string searchPattern = "*")
		{
			path = ConvertToOsPathDelimiters(path);
			
			// Searches all subdirectories, whereas GetFiles below lists only the top level.
			string[] files = GetFilesNative(path, searchPattern, recursive : true);
			
			return files.Select(x => {return ConvertToUnixPathDelimiters(x);}).ToArray();
		}
		
		public static string[] GetFiles(string path, string searchPattern = "*")
		{
			path = ConvertToOsPathDelimiters(path);
			
			string[] files = GetFilesNative(path, searchPattern, recursive : false);
			
			return files.Select(x => {return ConvertToUnixPathDelimiters(x);}).ToArray();
		}
		
		private static string[] GetFilesNative(string path, string pattern, bool recursive)
		{
			return Directory.GetFiles(path, pattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
		}
		
		public static DirectoryInfo[] GetDirectories(this DirectoryInfo dir)
		{
			return Directory.GetDirectories(dir.FullName).Select(x => {return new DirectoryInfo(x);}).ToArray();
		}
		
		public static FileInfo[] GetFiles(this DirectoryInfo dir)
		{
			return Directory.GetFiles(dir.FullName).Select(x => {return new FileInfo(x);}).ToArray();
		}
		
		public static void Delete(this DirectoryInfo dir)
		{
			File.Delete(dir.FullName);
		}

		public static void Delete(this FileInfo file)
		{
			File.Delete(file.FullName);
		}
		
		public static void CopyTo(this FileInfo file, string newPath, bool overwrite)
		{
			File.Copy(file.FullName, newPath, overwrite);
		}

		public static bool FileExists(string path)
		{
			path = ConvertToOsPathDelimiters(path);
            return File.Exists(path);
		}
		
		public static bool LocalFileExists(string path)
		{
			return FileExists(Application.persistentDataPath + path);
		}

		public static string UnityProjectToResourcesPath(string file)
		{
			string resourceDirectory = RESOURCES_RELATIVE_PATH;
			int resDirStart = file.IndexOf(resourceDirectory);
			
			// Expects file to contain the resources folder, which IsUnityResourceFile checks.
			return RemoveForwardSlash(file.Substring(resDirStart + resourceDirectory.Length));
		}
		
		private static string RemoveForwardSlash(string v)
		{
			// Removes at most one leading '/'; an empty string is returned unchanged.
			if (v.Length > 0 && v[0] == UNIX_STYLE_DELIMITER)
				v = v.Substring(1);
			
			return v;
		}

		public static long GetFileSize(string path)
		{
			FileInfo fileInfo = new FileInfo(path);
			// FileInfo.Length throws FileNotFoundException when the file is absent.
			return fileInfo.Length;
		}

		public static void CreateDirectory(string path)
		{
			path = ConvertToOsPathDelimiters(path);
			
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}

		/// <summary>
		/// Deletes depth-first: subdirectories first, then files, then the directory itself,
		/// because the non-recursive DirectoryInfo.Delete only removes an empty directory.
		/// </summary>
		public static void DeleteDirRecursive(DirectoryInfo dir)
		{
			dir.GetDirectories().ForEach(subDir => {
				DeleteDirRecursive(subDir);
			});
			
			dir.GetFiles().ForEach(file => {
				file.Delete();
			});
			
			dir.Delete();			
		}
		
		public static void DeleteDirRecursive(string path)
		{
			// A missing directory is ignored.
			if(Directory.Exists(path))
			{
				var dir = new DirectoryInfo(path);
				DeleteDirRecursive(dir);
			}
		}

		public static byte[] ReadAllBytes(string path)
		{
			// Throws a plain Exception naming the path when the file is missing, whereas
			// ReadLocalFileBytes returns null in that case.
			if(FileExists(path) == false) throw new Exception("File not found " + path);

			return File.ReadAllBytes(path);
		}
		
		public static string ReadAllText(string path)
		{
			return File.ReadAllText(path);
		}

		public static void WriteAllText(string path, string content)
		{
			File.WriteAllText(path, content);
		}
		
		public static void WriteAllBytes(string path, byte[] content)
		{
			File.WriteAllBytes(path, content);
		}
		
		public static bool SaveLocalFile(string fileName, string fileData)
		{
			// Replaces any existing file and creates missing parent directories before writing the
			// text through CreateText; it returns true whenever no exception is thrown.
			FileInfo targetFile = new FileInfo(Application.persistentDataPath + fileName);
			
			if(targetFile.Exists)
			{
				targetFile.Delete();
			}
			
			if (!Directory.Exists(Path.GetDirectoryName(Application.persistentDataPath + fileName)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Application.persistentDataPath + fileName));	
			}
			
			StreamWriter sw = targetFile.CreateText();
			sw.Write(fileData);
			sw.Close();
			
			return true;
		}
		
		public static bool SaveLocalFile(string fileName, byte[] fileData)
		{			
			FileInfo targetFile = new FileInfo(Application.persistentDataPath + fileName);
			
			if(targetFile.Exists)
			{	
				targetFile.Delete();
			}

			// Follows the same steps as the text overload, but writes bytes through WriteAllBytes.
			string directory = Path.GetDirectoryName(Application.persistentDataPath + fileName);
			
			if(!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			FilesUtils.WriteAllBytes(targetFile.FullName, fileData);
			
			return true;
		}
	}
}
