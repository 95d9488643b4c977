// Stand-in for the framework's Ixlelin.Framework.UI, which cannot be had: the panel state and the
// controls that the panel creates.
using System.Collections.Generic;

namespace Ixlelin.Framework.UI
{
	public class WebLookup
	{
	}

	public class WebOption
	{
	}

	public class ZZCaptions
	{
	}

	public class WebCellsPanel
	{
		public string VIEW_STATUS { get; set; }
	}

	/// <summary>Values kept by panel and key (the view keeps it in the session); "" when unset.</summary>
	public class ZZPanels
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public string this[string panel, string key]
		{
			get
			{
				string value;
				return values.TryGetValue(panel + "/" + key, out value) ? value : "";
			}
			set { values[panel + "/" + key] = value ?? ""; }
		}

		public string getVContexts(string panel, string key)
		{
			return this[panel, key];
		}
	}
}
