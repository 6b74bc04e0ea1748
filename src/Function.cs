/*
 * Reads a text asset from a Resources folder and turns its JSON into a list of BrickOfMap entries
 * with Newtonsoft.Json.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class Function
{
    public static string LoadFileFromResource(string FileName)
    {
        string retVal = null;
        // FileName is a path inside a Resources folder, given without extension.
        TextAsset TxtRsrc = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
        StringReader TxtStrmRdr = new StringReader(TxtRsrc.text);
        if (TxtStrmRdr == null) Debug.Log("not found or not readable");
        else retVal = TxtStrmRdr.ReadToEnd();
        return retVal;
    }

    public static List<BrickOfMap> GetListBrickFromMap(string mapPath)
    {
        string json = LoadFileFromResource(mapPath);
        // The text must be a JSON array whose objects match BrickOfMap.
        return JsonConvert.DeserializeObject<List<BrickOfMap>>(json);
    }
}
