/// <summary>
/// One named value of an analytics event. UnityAnalytics marks the values that also go to Unity's
/// analytics; a CATEGORY value is a label, a VALUE one a number.
/// </summary>
public class AnalyticsParameter
{
	public enum ParameterType
	{
		VALUE,
		CATEGORY
	}

	public string Name;
	public string Value;
	public ParameterType Type = ParameterType.VALUE;
	public bool UnityAnalytics;
}
