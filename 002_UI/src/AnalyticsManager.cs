using System.Linq;
using UnityEngine;

/// <summary>
/// The game's analytics events. This build has no analytics service: each event is written to the
/// log as "Analytics: category/name {parameters}".
/// </summary>
public class AnalyticsManager : PersistentSingleton<AnalyticsManager>
{
	public void CustomEvent(string category, string name, params AnalyticsParameter[] parameters)
	{
		string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value + (p.Type == AnalyticsParameter.ParameterType.CATEGORY ? " (category)" : string.Empty)).ToArray());
		Debug.Log("Analytics: " + category + "/" + name + " {" + values + "}");
	}

	/// <summary>
	/// A real-money purchase of a currency bundle.
	/// </summary>
	public void Purchase(LCD.Bank.VCBundle bundle)
	{
		CustomEvent("Store", "Purchase", new AnalyticsParameter { Name = "Sku", Value = bundle.sku, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true }, new AnalyticsParameter { Name = "Price", Value = bundle.price.ToString(), UnityAnalytics = true });
	}
}
