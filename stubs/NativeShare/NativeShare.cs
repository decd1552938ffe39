// Stand-in for the NativeShare plug-in, the phone's share sheet (a device service): prints the text and
// the shared file.
using System;
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareScreenshotWithText(string path, string text) =>
        Console.WriteLine($"share: {text} [{Path.GetFileName(path)}{(File.Exists(path) ? "" : " missing")}]");
}
