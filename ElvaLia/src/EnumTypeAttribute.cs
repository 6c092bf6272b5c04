using System;

namespace ElvaLia
{
	/// <summary>
	/// Marks an int field as holding a value of the given enum (or id constants class), so an
	/// inspector can show the names instead of the number.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EnumTypeAttribute : Attribute
	{
		public Type EnumType { get; private set; }

		public EnumTypeAttribute(Type enumType)
		{
			EnumType = enumType;
		}
	}
}
