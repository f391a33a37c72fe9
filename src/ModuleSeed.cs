/*
 * Asset listing module prefabs per difficulty; GetModules maps 0 (easy) through 3 (expert) and
 * returns null for any other value.
 */
using UnityEngine;

public class ModuleSeed : ScriptableObject
{
	public ModuleController[] modulesEasy;
	public ModuleController[] modulesMedium;
	public ModuleController[] modulesAdvanced;
	public ModuleController[] modulesExpert;

	public ModuleController[] GetModules(int difficulty)
	{
		switch (difficulty) {
			case 0:
				return modulesEasy;
			case 1:
				return modulesMedium;
			case 2:
				return modulesAdvanced;
			case 3:
				return modulesExpert;
		}
		return null;
	}
}
