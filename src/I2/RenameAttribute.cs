/*
 * Inspector attribute carrying a display name, an optional tooltip and a horizontal spacing; the
 * name-only constructor sets spacing to 0.
 */
namespace I2
{
	public class RenameAttribute : UnityEngine.PropertyAttribute
	{
		public readonly string Name;
		public readonly string Tooltip;
		public readonly int HorizSpace;
		public RenameAttribute(int hspace, string name, string tooltip = null)
		{
			Name = name;
			Tooltip = tooltip;
			HorizSpace= hspace;
		}
		
		public RenameAttribute(string name, string tooltip = null):this (0, name, tooltip )
		{
		}
	}
}
