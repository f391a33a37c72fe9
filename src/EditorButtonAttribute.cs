/*
 * A method attribute with an optional text; ChangeLocale's ChangeLanguage uses it without text,
 * which leaves text null.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
	public readonly string text;
	public EditorButtonAttribute(){}
	public EditorButtonAttribute(string t)
	{
		text = t;
	}
}
