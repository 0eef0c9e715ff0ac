// Replacement for EasyJSON's Serializer, which no registry serves: it hands the download's text on to
// Newtonsoft.Json.
using Newtonsoft.Json;
using UnityEngine;

namespace EasyJSON
{
	public static class Serializer
	{
		public static T Deserialize<T>(WWW www) { return JsonConvert.DeserializeObject<T>(www.text); }
	}
}
