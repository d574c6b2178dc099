// Stand-in for Unity's ad service: supported, ready once initialised, and Show reports Finished at
// once. No advert is shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId) { initialized = true; }
		public static bool isReady() { return initialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if(options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
