// Stand-in for NGUI's UILabel: a widget that shows text (with NGUI's [url=...][/url] and colour tags).
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";
	Font mTrueTypeFont;
	UIFont mFont;
	int mFontSize = 16;
	int mMaxLineCount = 0;

	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Max(0, value); }
	}

	// 0: as many lines as the text has.
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = Mathf.Max(0, value); }
	}

	// The [url=...] link under a world position, or null. The text is laid out as
	// evenly spaced characters over the widget's lines (no glyph sizes are known).
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector4 edges = localEdges;
		if (local.x < edges.x || local.x > edges.z || local.y < edges.y || local.y > edges.w) return null;

		List<string> lines = new List<string>();
		List<List<string>> urls = new List<List<string>>();
		SplitPrinted(mText, lines, urls);
		if (lines.Count == 0) return null;

		float lineHeight = (edges.w - edges.y) / lines.Count;
		int line = Mathf.Clamp((int)((edges.w - local.y) / lineHeight), 0, lines.Count - 1);
		string printed = lines[line];
		if (printed.Length == 0) return null;
		float charWidth = (edges.z - edges.x) / printed.Length;
		int column = Mathf.Clamp((int)((local.x - edges.x) / charWidth), 0, printed.Length - 1);
		return urls[line][column];
	}

	// Splits the text into printed lines, with the link (or null) of every printed character.
	static void SplitPrinted(string text, List<string> lines, List<List<string>> urls)
	{
		System.Text.StringBuilder line = new System.Text.StringBuilder();
		List<string> lineUrls = new List<string>();
		string url = null;
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (c == '\n')
			{
				lines.Add(line.ToString());
				urls.Add(lineUrls);
				line = new System.Text.StringBuilder();
				lineUrls = new List<string>();
				++i;
				continue;
			}
			if (c == '[')
			{
				int close = text.IndexOf(']', i);
				if (close > i)
				{
					string tag = text.Substring(i + 1, close - i - 1);
					if (tag.StartsWith("url=")) { url = tag.Substring(4); i = close + 1; continue; }
					if (tag == "/url") { url = null; i = close + 1; continue; }
					if (IsStyleTag(tag)) { i = close + 1; continue; }
				}
			}
			line.Append(c);
			lineUrls.Add(url);
			++i;
		}
		lines.Add(line.ToString());
		urls.Add(lineUrls);
	}

	// Colour and style tags that NGUI does not print: [rrggbb], [rrggbbaa], [-], [b], [/b], [i], [/i], [u], [/u], [s], [/s], [sub], [/sub], [sup], [/sup], [c], [/c].
	static bool IsStyleTag(string tag)
	{
		if (tag == "-") return true;
		switch (tag)
		{
			case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c":
				return true;
		}
		if (tag.Length != 6 && tag.Length != 8) return false;
		for (int i = 0; i < tag.Length; ++i)
		{
			if (System.Uri.IsHexDigit(tag[i]) == false) return false;
		}
		return true;
	}
}
