/*
 * Save files are plain text named fileName + ".txt" directly under Application.persistentDataPath,
 * and the padding helpers produce fixed-width label text.
 */
using UnityEngine;
using System.IO;

// 公共工具：存档文件读写、标签文字补齐、浮点比较
public static class PublicTools {
	private static float floatEqualError = 0.0001f;

	//存档文件的完整路径
	public static string getFileDataPathTxt(string fileName)
	{
		return Application.persistentDataPath + "/" + fileName + ".txt";
	}

	public static string getFileData(string fileName)
	{
		return File.ReadAllText(getFileDataPathTxt(fileName));
	}

	public static void saveFileData(string fileName, string data)
	{
		// The folder is created first so the first save does not fail.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(getFileDataPathTxt(fileName), data);
	}

	//截断或在右边补空格到定长，过长的字符串会超出面板
	public static string completionString(string str, int length)
	{
		// For example, "abc" with length 5 becomes "abc  ", and "abcdef" becomes "abcde".
		if(str.Length >= length)
		{
			return str.Substring(0, length);
		}

		return str.PadRight(length);
	}

	//两边补空格，使文字在定长内居中
	public static string completionStringCenter(string str, int length)
	{
		if(str.Length >= length)
		{
			return str;
		}

		// An odd leftover space goes on the right: "Lv 5" with length 7 has left = 1 and gives "
		// Lv 5  ". Strings at or over the length come back unchanged.
		int left = (length - str.Length) / 2;
		return str.PadLeft(str.Length + left).PadRight(length);
	}

	public static bool isFloatEqual(float a, float b)
	{
		// The comparison is strict, so a difference of exactly 0.0001 does not count as equal.
		return Mathf.Abs(a - b) < floatEqualError;
	}
}
