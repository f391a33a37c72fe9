/*
 * Groups the six VariationControllers of one theme and exposes them by a numeric type, so callers
 * can loop or index instead of naming fields.
 */
using UnityEngine;

[System.Serializable]
public class GraphicsVariation
{

	public string name = "Theme Name";

	public VariationController backgroundOutside;
	public VariationController backgroundInside;
	public VariationController foregroundOutside;
	public VariationController foregroundInside;
	public VariationController backgroundTransitionOutside;
	public VariationController backgroundTransitionInside;

	/// <summary>
	/// Matches the six cases handled by Get and Set, for loops from 0 up to this count.
	/// </summary>
	public int variations { get { return 6; } } // number of variations stored

	public VariationController Get(int type)
	{
		// 0 and 1 are the outside background and foreground, 2 and 3 the inside ones, and 4 and 5
		// the transitions; any other number yields null.
		switch (type) {
			case 0: return backgroundOutside;
			case 1: return foregroundOutside;
			case 2: return backgroundInside;
			case 3: return foregroundInside;
			case 4: return backgroundTransitionOutside;
			case 5: return backgroundTransitionInside;
		}
		return null;
	}

	public void Set(int type, VariationController variation)
	{
		// Numbers outside 0–5 change nothing.
		switch (type) {
			case 0: backgroundOutside = variation; break;
			case 1: foregroundOutside = variation; break;
			case 2: backgroundInside = variation; break;
			case 3: foregroundInside = variation; break;
			case 4: backgroundTransitionOutside = variation; break;
			case 5: backgroundTransitionInside = variation; break;
		}
	}
}
