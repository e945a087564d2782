using System;
using MessagePack;
using MessagePack.Resolvers;

namespace DraviBex.UniversalSerializer {
	/// <summary>
	/// MessagePack with the contractless resolver: a class without attributes is written as a map of its public
	/// fields and properties by name.
	/// </summary>
	public static class Serializer {

		private static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

		public static byte[] Serialize(object value) {
			return MessagePackSerializer.Serialize(value.GetType(), value, Options);
		}

		public static T Deserialize<T>(byte[] data) {
			return MessagePackSerializer.Deserialize<T>(data, Options);
		}

		public static object Deserialize(Type type, byte[] data) {
			return MessagePackSerializer.Deserialize(type, data, Options);
		}
	}
}
