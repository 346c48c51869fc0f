// Replacement for the MiniJSON reader bundled with a push-notification SDK (not served by any
// registry). It hands on to Newtonsoft.Json and returns what MiniJSON returns: objects as
// Dictionary<string, object>, arrays as List<object>, integers as long, booleans as bool; null for
// text that is not JSON.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static object Deserialize (string json)
		{
			try {
				return Convert (JToken.ReadFrom (new JsonTextReader (new StringReader (json)) { DateParseHandling = DateParseHandling.None }));
			} catch (JsonReaderException) {
				return null;
			}
		}

		static object Convert (JToken token)
		{
			switch (token.Type) {
			case JTokenType.Object:
				return ((JObject)token).Properties ().ToDictionary (p => p.Name, p => Convert (p.Value));
			case JTokenType.Array:
				return token.Select (Convert).ToList ();
			case JTokenType.Null:
				return null;
			default:
				return ((JValue)token).Value;
			}
		}
	}
}
