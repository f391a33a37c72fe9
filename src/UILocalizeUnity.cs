/*
 * Keeps a shared list of localizables and, on each language change, calls OnUnityLocalize on each
 * one still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UILocalizeUnity
{
	static List<ILocalizable> localizables;

	public static void AddLocalizable(ILocalizable localizable)
	{
		if (localizables == null)
		{
			localizables = new List<ILocalizable>();
			// Subscribed only when the list is created, so the handler is never added twice.
			Localization.onLocalize += OnLocalize;
		}
		if (!localizables.Contains(localizable))
			localizables.Add(localizable);
	}

	// Called on each change of language; destroyed scripts are dropped instead.
	static void OnLocalize()
	{
		localizables.RemoveAll(l => l is Object && (Object)l == null);
		foreach (ILocalizable localizable in localizables.ToArray())
			localizable.OnUnityLocalize();
	}
}
