using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The client's strings, looked up by sheet and index. Title hands over the localization bundle
/// (slot 129 of ManagerCS.instance.Asset_Datas); each sheet ("title", "mainlobby", "GuildUI" ...)
/// is a text asset of that bundle named after the sheet, in CSV: one row per string, the index in
/// the first column and the text in the second (quoted when it holds commas, quotes or line breaks).
/// Table rows keep these indexes in their *_csv fields. Until a bundle is set, and for an index the
/// sheet lacks, the key itself is given back.
/// </summary>
public static class SSLocalization
{
    /// <summary>
    /// Indexes the battle code names instead of writing the number.
    /// </summary>
    public enum TranslateKey
    {
        // "InScenario" 16 is the pause popup's "leave the battle" question (BattleManager.PauseAndMenus.cs).
        Away_Dimension = 16,
        // "GuildRaidUI" 104 is what every other caller shows for server result 1001.
        OTHER_PLAYER_PLAYING = 104,
        // "GuildUI": no caller shows this index by number; 233 is unconfirmed.
        REJECT_GUILD_RAID = 233,
    }

    static AssetBundle mLocalizeFile;
    static Dictionary<string, Dictionary<string, string>> mSheets = new Dictionary<string, Dictionary<string, string>>();

    public static void SetAssetLocalizeFile(AssetBundle _localizeFile)
    {
        mLocalizeFile = _localizeFile;
        mSheets.Clear();
    }

    public static string Get(string _sheet, int _index)
    {
        return Get(_sheet, _index.ToString());
    }

    public static string Get(string _sheet, string _key)
    {
        if (_key == null)
            return null;

        Dictionary<string, string> rows = GetSheet(_sheet);
        string text;
        if (rows != null && rows.TryGetValue(_key.Trim(), out text))
            return text;

        return _key;
    }

    public static string Format(string _sheet, int _index, params object[] _args)
    {
        string text = Get(_sheet, _index);
        if (_args == null || _args.Length == 0)
            return text;

        try
        {
            return string.Format(text, _args);
        }
        catch (FormatException)
        {
            Debug.LogWarning("SSLocalization.Format: " + _sheet + " " + _index + " takes fewer arguments than given: " + text);
            return text;
        }
    }

    static Dictionary<string, string> GetSheet(string _sheet)
    {
        if (mLocalizeFile == null || string.IsNullOrEmpty(_sheet))
            return null;

        Dictionary<string, string> rows;
        if (mSheets.TryGetValue(_sheet, out rows))
            return rows;

        TextAsset asset = mLocalizeFile.Load(_sheet, typeof(TextAsset)) as TextAsset;
        rows = asset != null ? ReadSheet(asset.text) : null;
        mSheets[_sheet] = rows;
        return rows;
    }

    // Rows of "index,text"; a field in double quotes may hold commas, line breaks and "" for a quote.
    static Dictionary<string, string> ReadSheet(string _csv)
    {
        Dictionary<string, string> rows = new Dictionary<string, string>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i <= _csv.Length; i++)
        {
            char c = i < _csv.Length ? _csv[i] : '\n';

            if (quoted)
            {
                if (c == '"' && i + 1 < _csv.Length && _csv[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                    quoted = false;
                else if (i < _csv.Length)
                    field.Append(c);
                continue;
            }

            if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                if (fields.Count >= 2 && fields[0].Trim().Length > 0)
                    rows[fields[0].Trim()] = fields[1];
                fields.Clear();
            }
            else if (c != '\r')
                field.Append(c);
        }

        return rows;
    }
}
