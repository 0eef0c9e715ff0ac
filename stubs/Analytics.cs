// Stand-in for the analytics plug-in (Analytics.gua): an analytics service, not rebuilt. Each hit is
// printed.
using System;

namespace Analytics
{
	public static class gua
	{
		public static void sendEventHit(string category, string action, string label, int value)
		{
			Console.WriteLine("Analytics hit " + category + " " + action);
		}
	}
}
