// Stand-in for the Prime31 plugins' shared core (namespace Prime31): the error type the plugins
// hand to failure events, and the logging helper the game calls.
using UnityEngine;

namespace Prime31 {
	public class P31Error {
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}

	public static class Utils {
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
