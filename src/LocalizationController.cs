/*
 * Loads a key=value text file from StreamingAssets, choosing the one named after the system
 * language and falling back to Localization.xml, and fills a lookup map in AfterInitInstance.
 * GetStr returns the mapped text, or the id itself when no entry exists.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationController : Singleton<LocalizationController>
{
    protected Dictionary<string, string> localStrs = new Dictionary<string, string>();

    string fileLocals;

    void ReadLocalizationFile()
    {
        SystemLanguage language = Application.systemLanguage;

        // e.g. French gives "Localization/Localization_French.xml".
        String locPath = Path.Combine(Application.streamingAssetsPath, "Localization/Localization_" + language.ToString() + ".xml");

        try
        {
            ReadFileByPath(locPath);
        }
        catch (System.Exception)
        {
        }

        // Errors reading the language file are swallowed; an empty or missing result loads the
        // default file, whose errors are not caught.
        if (string.IsNullOrEmpty(fileLocals))
        {
            locPath = Path.Combine(Application.streamingAssetsPath, "Localization/Localization.xml");
            ReadFileByPath(locPath);
        }
    }

    void ReadFileByPath(string filePath)
    {
        // Paths with a scheme, such as StreamingAssets packed inside an Android package, are
        // fetched with WWW and polled every 20 ms, blocking the calling thread.
        if (filePath.Contains("://"))
        {       
            WWW www = new WWW(filePath);
            while (!www.isDone)
            {
                Thread.Sleep(20);
            }
            fileLocals = www.text;
        }
        else
        {
            fileLocals = File.ReadAllText(filePath);
        }
    }

    public override void AfterInitInstance()
    {
        int loadedLines = 0;

        ReadLocalizationFile();

        string[] lines = fileLocals.Split('\n');

        foreach (string l in lines)
        {

            try
            {
                // Lines shorter than three characters and lines starting with // are skipped.
                if (l.Length < 3)
                    continue;
                if (l.Length >= 2 && l[0] == '/' && l[1] == '/')
                    continue;

                string[] keyValue = new string[2] { "", "" };
                // " = " is collapsed so "title = Hello" gives key "title" and value "Hello"; only
                // the first = splits, so any later = stays in the value.
                string lineWithoutEqSpace = l.Replace(" = ", "=");
                int index = lineWithoutEqSpace.IndexOf('=');
                keyValue[0] = lineWithoutEqSpace.Substring(0, index);
                keyValue[1] = lineWithoutEqSpace.Substring(index + 1);


                // Add throws on a duplicate key, and Substring throws on a line without =; the
                // catch drops such lines, so the first definition of a key wins.
                localStrs.Add(keyValue[0], keyValue[1].Replace("\\n", "\n"));
                loadedLines++;
            }
            catch (System.Exception)            
            {        
                // some language files contain wrong lines skip them                
            }
        }
        Debug.Log("LocalizationController: " + loadedLines + " lines loaded");
    }

    void Awake()
    {
       InitInstance();
    }

    /// <summary>
    /// When the id is longer than three characters and ends in '}', each "{*}" is replaced by tag
    /// before lookup, e.g. "level_{*}" with tag "3" looks up "level_3".
    /// </summary>
    public string GetStr(string strID, string tag)
    {
        if (strID.Length > 3 && strID[strID.Length - 1] == '}')
        {
            strID = strID.Replace("{*}", tag);
        }

        string strTemp;

        if (!localStrs.TryGetValue(strID, out strTemp))
            return strID;

        return strTemp;
    }

    public string GetStr(string strID)
    {
        string strTemp;

        if (!localStrs.TryGetValue(strID, out strTemp))
            return strID;

        return strTemp;
    }
}
