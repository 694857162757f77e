/*
 * Encodes a texture as PNG bytes and writes them to a named file under the app's persistent data
 * path.
 */
using System;
using System.IO;

using UnityEngine;

public class ImageUtilities : MonoBehaviour {
	
	/// <summary>
	/// Saves a texture to file.
	/// </summary>
	/// <param name='texture'>
	/// Texture.
	/// </param>
	public static void SaveTextureToFile(Texture2D texture, string fileName)
	{
		Byte[] bytes = texture.EncodeToPNG();
		// FileMode.Create truncates an existing file, so saving twice under one name keeps only
		// the latest image.
		using (FileStream screenshot = new FileStream(Path.Combine(Application.persistentDataPath, fileName), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
		{
			BinaryWriter writer = new BinaryWriter(screenshot);
			writer.Write(bytes);
			screenshot.Close();
		}
	}

}
