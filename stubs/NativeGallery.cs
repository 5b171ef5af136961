// Stand-in for the NativeGallery plug-in for Unity, which saves images to the phone's gallery and no registry serves:
// here the gallery is a folder, and the image is encoded as a real PNG by StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public static class NativeGallery {
	public enum Permission { Granted }

	// The folder that stands for the gallery: a setting, which the tests point at a temporary folder.
	public static string galleryFolder = Path.Combine(Path.GetTempPath(), "Gallery");
	// The files saved, for the host to read.
	public static readonly List<string> saved = new List<string>();

	public static Permission SaveImageToGallery(Texture2D image, string album, string filename, Action<string> callback) {
		string path = Path.Combine(galleryFolder, album, filename);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (FileStream stream = File.Create(path)) {
			new ImageWriter().WritePng(image.pixels, image.width, image.height, ColorComponents.RedGreenBlue, stream);
		}
		saved.Add(path);
		callback?.Invoke(null);
		return Permission.Granted;
	}
}
