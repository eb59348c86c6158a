/// <summary>
/// Holds one name and string value pair, set by the constructor; null arguments replace the empty
/// defaults.
/// </summary>
public class AnalyticExtra {
	public string name = string.Empty;
	public string value = string.Empty;

	public AnalyticExtra (string name, string value) {
		this.name = name;
		this.value = value;
	}
}
