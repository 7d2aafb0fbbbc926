// Stand-in for Prime31's Utils and its P31RestKit namespace (not Prime31's code): logObject logs a list or object.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(P31RestKit.ObjectText.Of(obj));
		}
	}
}

namespace P31RestKit
{
	public static class ObjectText
	{
		public static string Of(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string)
			{
				return obj == null ? "null" : obj.ToString();
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[");
			foreach (object o in list)
			{
				sb.Append(sb.Length > 1 ? ", " : string.Empty).Append(Of(o));
			}
			return sb.Append("]").ToString();
		}
	}
}
