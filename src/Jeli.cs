/*
 * Wraps System.Text.Json elements for read-only walking. Parse clones the root, and the indexer
 * and GetChild wrap children, taking an object's properties by position. Value returns strings
 * unquoted and anything else as raw JSON, so the number 3 reads "3".
 */
using System.Linq;
using System.Text.Json;

public class Jeli
{
	private JsonElement _element;

	private Jeli(JsonElement element)
	{
		_element = element;
	}

	public static Jeli Parse(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
		{
			// Cloned so the tree outlives the document, whose pooled memory is returned here.
			return new Jeli(document.RootElement.Clone());
		}
	}

	public Jeli this[string key]
	{
		get { return new Jeli(_element.GetProperty(key)); }
	}

	public string Value
	{
		get { return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText(); }
	}

	public int CountChildren()
	{
		return _element.ValueKind == JsonValueKind.Array ? _element.GetArrayLength() : _element.EnumerateObject().Count();
	}

	public Jeli GetChild(int i)
	{
		return new Jeli(_element.ValueKind == JsonValueKind.Array ? _element[i] : _element.EnumerateObject().ElementAt(i).Value);
	}
}
