/*
 * A PropertyAttribute that records a method name, a label and argument values for an editor drawer
 * to read. AllowMultiple lets one field carry several of them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AttributeUsage (AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
	public string Function { get; private set; }
	public string Name { get; private set; }
	public object[] Parameters { get; private set; }

	public ButtonAttribute (string function, string name, params object[] parameters)
	{
		Function = function;
		Name = name;
		Parameters = parameters;
	}
}
