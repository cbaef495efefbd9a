// Stand-in for the Prime31 plug-ins' shared parts: `fire` (null-safe invoke of a handler) and P31Error.
using System;

namespace Prime31
{
	public static class ActionExtensions
	{
		public static void fire(this Action handler) { if (handler != null) handler(); }
		public static void fire<T>(this Action<T> handler, T param) { if (handler != null) handler(param); }
		public static void fire<T, U>(this Action<T, U> handler, T first, U second) { if (handler != null) handler(first, second); }
	}

	public class P31Error
	{
		public string message;
		public P31Error(string message) { this.message = message; }
		public override string ToString() { return message; }
	}
}
