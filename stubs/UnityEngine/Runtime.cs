// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// The small UnityScript/Boo runtime that the scripts import.
using System;
using System.Collections;

namespace Boo.Lang
{
	// The scripts only import this namespace; this type is here so that it exists.
	public static class BooLangNamespace
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// An object is added as its ToString(); null adds nothing.
		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a)
		{
			return a.Length;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value)
		{
			return (int)value;
		}

		public static float parseFloat(int value)
		{
			return value;
		}
	}

	public static class UnityRuntimeServices
	{
		// A new enumerator that yields nothing.
		public static IEnumerator EmptyEnumerator
		{
			get { return ((IEnumerable)new object[0]).GetEnumerator(); }
		}
	}
}
