/*
 * Declares one static quality-level setter whose body is supplied by the native runtime.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Internal;

namespace UnityEngine
{
	public sealed class QualitySettings : Object
	{
		/// <summary>
		/// DefaultValue is only metadata, so C# callers must still pass both arguments.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public static extern void SetQualityLevel(int index, [DefaultValue("true")] bool applyExpensiveChanges);
	}
}
