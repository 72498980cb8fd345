/*
 * Declares a marker attribute that may be applied only to methods.
 */
using System;

namespace PrireLor.EditorExtend
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ButtonAttribute : Attribute { }
}
