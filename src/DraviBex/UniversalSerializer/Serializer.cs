using MessagePack;

namespace DraviBex.UniversalSerializer {
	public static class Serializer {

		public static byte[] Serialize(object value) {
			return MessagePackSerializer.Serialize(value.GetType(), value, MessagePackSerializerOptions.Standard);
		}

		public static T Deserialize<T>(byte[] data) {
			return MessagePackSerializer.Deserialize<T>(data, MessagePackSerializerOptions.Standard);
		}
	}
}
