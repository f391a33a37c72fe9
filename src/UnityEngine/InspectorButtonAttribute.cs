/*
 * A field attribute that names a method by string; ButtonWidth starts from the static
 * kDefaultButtonWidth value current when the attribute is constructed.
 */
using UnityEngine;

namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class InspectorButtonAttribute : PropertyAttribute
	{
		public static float kDefaultButtonWidth = 80;

		public readonly string MethodName;

		private float _buttonWidth = kDefaultButtonWidth;
		public float ButtonWidth
		{
			get { return _buttonWidth; }
			set { _buttonWidth = value; }
		}

		public InspectorButtonAttribute(string MethodName)
		{
			this.MethodName = MethodName;
		}
	}
}
