/*
 * Setting variant whose SetValue calls ApplyValue right away when the base SetValue reports
 * success; a false result applies nothing.
 */
using System;


namespace Tools.GameSettings
{
	public class ImmediateSetting<T> : GameSetting<T>
	{
		public int Void;

		public ImmediateSetting() { }

		public ImmediateSetting(T defaultValue)
			:base(defaultValue)
		{ }

		public override bool SetValue(T value)
		{
			var res = base.SetValue(value);
			if (res)
				ApplyValue();

			return res;
		}
	}
}
