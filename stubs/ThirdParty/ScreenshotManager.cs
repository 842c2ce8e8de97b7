// Replacement of ScreenshotManager (a bought asset that saves screenshots to the phone's gallery), written
// from GalleryScreenshot's calls. Save captures the screen at the end of the frame (blank, of the screen's
// size: nothing is drawn) as a PNG in the album's folder under the data folder; SaveExisting adds a file
// already written. Both keep the gallery (Saved) and raise their finished event when asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static Action ScreenshotFinishedSaving, ImageFinishedSaving;
    /// <summary>The gallery: every picture saved, in order.</summary>
    public static readonly List<string> Saved = new List<string>();
    static int number;

    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        yield return new WaitForEndOfFrame();
        var shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        string path = Path.Combine(Application.persistentDataPath, albumName, $"{fileName}_{++number}_{DateTime.Now:dd-MM-yy}.png");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, shot.EncodeToPNG());
        Saved.Add(path);
        Debug.Log("Saved screenshot " + path);
        if (callback) ScreenshotFinishedSaving?.Invoke();
    }

    public static IEnumerator SaveExisting(string filePath, bool callback)
    {
        Saved.Add(filePath);
        if (callback) ImageFinishedSaving?.Invoke();
        yield break;
    }
}
