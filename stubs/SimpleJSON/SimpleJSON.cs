// Stand-in for the SimpleJSON library (not rebuilt): JSONClass hands the work to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
	}

	public class JSONClass : JSONNode
	{
		JsonObject mObject = new JsonObject();

		public string this[string key]
		{
			set { mObject[key] = value; }
		}

		public override string ToString()
		{
			return mObject.ToJsonString();
		}
	}
}
