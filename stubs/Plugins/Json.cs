// Replacements for the JSONObject and PlayerPrefsX helper scripts, doing the real work:
// JSON is parsed with System.Text.Json, bool arrays are stored through PlayerPrefs.
using System.Text;
using System.Text.Json;
using UnityEngine;

public class JSONObject
{
	private readonly JsonElement element;

	public JSONObject(string text) { element = JsonDocument.Parse(text).RootElement; }
	private JSONObject(JsonElement element) { this.element = element; }

	public JSONObject GetField(string name)
	{
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out JsonElement e) ? new JSONObject(e) : null;
	}

	/// <summary>The text of a string value; the raw text of any other.</summary>
	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); } }
}

public static class PlayerPrefsX
{
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		string saved = PlayerPrefs.GetString(key, null);
		bool[] result = new bool[saved == null ? defaultSize : System.Math.Max(saved.Length, defaultSize)];
		for (int i = 0; i < result.Length; i++) result[i] = saved == null || i >= saved.Length ? defaultValue : saved[i] == '1';
		return result;
	}

	public static bool SetBoolArray(string key, bool[] values)
	{
		var text = new StringBuilder();
		foreach (bool b in values) text.Append(b ? '1' : '0');
		PlayerPrefs.SetString(key, text.ToString());
		return true;
	}
}
