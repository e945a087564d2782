/*
 * Typed layer over the untyped GameSetting base. The value properties cast the raw stored objects
 * to T, and SetValue forwards to the base.
 */
using MessagePack;
using DraviBex.UniversalSerializer;
using UnityEngine;


namespace Tools.GameSettings
{
	public abstract class GameSetting<T> : GameSetting
	{
		public T AppliedValue
		{
			get { return (T)AppliedValueRaw; }
		}

		public T SelectedValue
		{
			get{ return (T)SelectedValueRaw; }
		}

		protected GameSetting() { }

		protected GameSetting(T defaultValue)
			: base(defaultValue)
		{ }

		public virtual bool SetValue(T value)
		{
			return base.SetValue(value);
		}
	}
}
