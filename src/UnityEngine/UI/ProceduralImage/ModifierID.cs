/*
 * Class-only attribute that tags a modifier type with a display name, such as "Round" or "Free".
 */
using System;

namespace UnityEngine.UI.ProceduralImage
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ModifierID : Attribute
	{
		private string name;
		public ModifierID(string name)
		{
			this.name = name;
		}
		public string Name { get { return name; } }
	}
}
