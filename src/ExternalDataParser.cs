/*
 * Reads a text asset from the Resources "Data" folder and returns its contents.
 */
using System;
using UnityEngine;

public static class ExternalDataParser
{
    public static string LoadResourceTextfile(string path)
    {
        // Resources.Load takes paths without extensions, so ".json" is removed.
        string targetFile = "Data/" + path.Replace(".json", string.Empty);

        TextAsset targetAsText = Resources.Load<TextAsset>(targetFile);

        return targetAsText.text;
    }
}
