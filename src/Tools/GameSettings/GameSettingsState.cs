/*
 * Settings container for MessagePack. The setting fields are ignored by the serializer. Before
 * serialization their applied values are packed into SettingsData, and after deserialization they
 * are restored from it. Reflection finds fields marked with the nested SettingsKey attribute and
 * orders them by its integer key, so each value's array position is its key's rank.
 */
using System;
using System.Linq;
using System.Reflection;
using MessagePack;
using DraviBex.UniversalSerializer;
using UnityEngine;


namespace Tools.GameSettings
{
    [MessagePackObject(false)]
    public class GameSettingsState : IMessagePackSerializationCallbackReceiver
    {
		[Key(0)]
		public object[] SettingsData { get; set; }

		[IgnoreMember, SettingsKey(0)]
		public ImmediateSetting<bool> MusicEnabled = new ImmediateSetting<bool>(true);

		[IgnoreMember, SettingsKey(1)]
		public ImmediateSetting<bool> SoundEnabled = new ImmediateSetting<bool>(true);

		[IgnoreMember, SettingsKey(2)]
		public ImmediateSetting<int> GraphicsLevel = new ImmediateSetting<int>(2);

        public void OnBeforeSerialize()
        {
			var fAttr = typeof(SettingsKeyAttribute);
			// Only applied values are stored; selected values are not written.
			SettingsData = GetType().GetFields()
				.Where(a => Attribute.IsDefined(a, fAttr))
				.OrderBy(a => (a.GetCustomAttributes(fAttr, false).First() as SettingsKeyAttribute).IntKey)
				.Select(a => (a.GetValue(this) as GameSetting).GetAppliedValueRaw()).ToArray();
        }

		public void OnAfterDeserialize()
		{
			var fAttr = typeof(SettingsKeyAttribute);
			var fields = GetType().GetFields()
				.Where(a => Attribute.IsDefined(a, fAttr))
				.OrderBy(a => (a.GetCustomAttributes(fAttr, false).First() as SettingsKeyAttribute).IntKey)
				.Select(a => a.GetValue(this) as GameSetting).ToArray();

			// Fields beyond the saved array keep their initializer values, and extra saved entries
			// are ignored, so adding a higher key still loads older data.
			for (int i = 0; i < fields.Length; i++)
				if (i < SettingsData.Length)
					fields[i].SetAppliedValueRaw(SettingsData[i]);
		}

        [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
        private class SettingsKeyAttribute : Attribute
        {
            public int IntKey { get; private set; }

            public SettingsKeyAttribute(int intKey)
            {
                IntKey = intKey;
            }
        }
    }
}
