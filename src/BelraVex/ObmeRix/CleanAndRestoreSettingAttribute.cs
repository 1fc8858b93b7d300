/*
 * Marks a settings field with the value SettingsSwitcher writes into it while clearing; that value
 * must fit the field's type.
 */
using System;

namespace BelraVex.ObmeRix
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class CleanAndRestoreSettingAttribute : Attribute
	{
		public CleanAndRestoreSettingAttribute(object blankValue)
		{
			BlankValue = blankValue;
		}

		public const string StringBlankValue = "";
		public const bool BooleanBlankValue = false;

		public object BlankValue { get; private set; }
	}
}
