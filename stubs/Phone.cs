// Replacements for the phone's plug-ins: the PDF viewer (IndieYP), the gallery (ScreenshotManager),
// the share sheet (MobileNative) and the app store. They print what the phone would show.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace IndieYP
{
    public static class PDFReader
    {
        /// <summary>Asks the device's viewer to open the local document name.pdf.</summary>
        public static IEnumerator OpenDocLocal(string name)
        {
            yield return null;
            Debug.Log("PDF viewer: " + name + ".pdf");
        }
    }
}

public static class ScreenshotManager
{
    public static event Action<string> ScreenshotFinishedSaving;

    internal static void Clear() => ScreenshotFinishedSaving = null;

    /// <summary>
    /// Captures the screen at the end of the frame into a file in the album's folder (the stand-in
    /// screen has no pixels: a blank file); with callback, the gallery answers with the path a frame later.
    /// </summary>
    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        yield return new WaitForEndOfFrame();
        Directory.CreateDirectory(albumName);
        string path = Path.Combine(albumName, fileName + DateTime.Now.ToString("_yyyyMMdd_HHmmss_fff") + ".png");
        File.WriteAllBytes(path, new byte[0]);
        Debug.Log("Gallery: saved " + path);
        yield return null;
        if (callback)
            ScreenshotFinishedSaving?.Invoke(path);
    }
}

public static class MobileNative
{
    public static void ShareImage(Texture2D texture, string text) => Debug.Log($"Share sheet: \"{text}\" with a {texture.width}x{texture.height} image");
}

/// <summary>The app store's billing: no purchase is paid here; only a test may set paidForTest.</summary>
public static class AppStore
{
    public static string paidForTest;

    public static bool Purchase(string productId) => productId == paidForTest;
}
