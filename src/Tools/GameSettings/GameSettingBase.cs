using System;


namespace Tools.GameSettings
{
	/// <summary>
	/// Keeps a setting's value twice: the one selected and the one applied.
	/// </summary>
	public abstract class GameSetting
	{
		public event Action OnSettingApplied;

		public object AppliedValueRaw { get; private set; }

		public object SelectedValueRaw { get; private set; }

		protected GameSetting() { }

		protected GameSetting(object defaultValue)
		{
			AppliedValueRaw = defaultValue;
			SelectedValueRaw = defaultValue;
		}

		/// <summary>
		/// Returns false, and changes nothing, when the value is already the selected one.
		/// </summary>
		public bool SetValue(object value)
		{
			if (Equals(SelectedValueRaw, value))
				return false;

			SelectedValueRaw = value;
			return true;
		}

		public void ApplyValue()
		{
			AppliedValueRaw = SelectedValueRaw;
			if (OnSettingApplied != null)
				OnSettingApplied();
		}

		public object GetAppliedValueRaw()
		{
			return AppliedValueRaw;
		}

		/// <summary>
		/// Takes a loaded value as both applied and selected. MessagePack gives a number inside
		/// object[] back in the type it was written with (a byte, a long), so the value is converted
		/// to the type held.
		/// </summary>
		public void SetAppliedValueRaw(object value)
		{
			if (value != null && AppliedValueRaw != null && value.GetType() != AppliedValueRaw.GetType())
				value = Convert.ChangeType(value, AppliedValueRaw.GetType());

			AppliedValueRaw = value;
			SelectedValueRaw = value;
		}
	}
}
