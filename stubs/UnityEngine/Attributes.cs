// Stand-in for the Unity engine's script attributes (not Unity's code): markers with no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
