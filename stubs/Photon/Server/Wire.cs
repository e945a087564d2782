// Stand-in for Photon's wire protocol: the messages between the Photon stand-in server and its clients, each an
// object[] written as a length-prefixed frame of type-tagged values (the types that PUN can send).
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace PhotonStandIn
{
    internal static class Wire
    {
        private static readonly Type[] Types =
        {
            typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string),
            typeof(byte[]), typeof(int[]), typeof(string[]), typeof(object[]), typeof(Hashtable), typeof(Vector2), typeof(Vector3),
            typeof(Quaternion)
        };

        /// <summary>Writes one message as a frame: its length, then its values.</summary>
        internal static void Send(Stream stream, object[] message)
        {
            var buffer = new MemoryStream();
            Write(new BinaryWriter(buffer), message);
            var frame = new BinaryWriter(stream);
            frame.Write((int)buffer.Length);
            frame.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
            frame.Flush();
        }

        /// <summary>Reads the next message; throws at the end of the stream.</summary>
        internal static object[] Receive(Stream stream)
        {
            var reader = new BinaryReader(stream);
            byte[] body = reader.ReadBytes(reader.ReadInt32());
            return (object[])Read(new BinaryReader(new MemoryStream(body)));
        }

        private static void Write(BinaryWriter w, object value)
        {
            if (value == null)
            {
                w.Write((byte)0);
                return;
            }
            int tag = Array.IndexOf(Types, value.GetType()) + 1;
            if (tag == 0)
            {
                // Types that a game registers with PUN, and others that Photon carries, such as
                // dictionaries, are refused here.
                throw new NotSupportedException("Photon cannot send a value of type " + value.GetType().Name);
            }
            w.Write((byte)tag);
            switch (value)
            {
                case bool b: w.Write(b); break;
                case byte b: w.Write(b); break;
                case short s: w.Write(s); break;
                case int i: w.Write(i); break;
                case long l: w.Write(l); break;
                case float f: w.Write(f); break;
                case double d: w.Write(d); break;
                case string s: w.Write(s); break;
                case byte[] bytes: w.Write(bytes.Length); w.Write(bytes); break;
                case Vector2 v: w.Write(v.x); w.Write(v.y); break;
                case Vector3 v: w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
                case Quaternion q: w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
                case Hashtable table:
                    w.Write(table.Count);
                    foreach (DictionaryEntry entry in table)
                    {
                        Write(w, entry.Key);
                        Write(w, entry.Value);
                    }
                    break;
                case Array array:
                    w.Write(array.Length);
                    foreach (object item in array)
                    {
                        Write(w, item);
                    }
                    break;
            }
        }

        private static object Read(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case 0: return null;
                case 1: return r.ReadBoolean();
                case 2: return r.ReadByte();
                case 3: return r.ReadInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadInt64();
                case 6: return r.ReadSingle();
                case 7: return r.ReadDouble();
                case 8: return r.ReadString();
                case 9: return r.ReadBytes(r.ReadInt32());
                case 14: return new Vector2(r.ReadSingle(), r.ReadSingle());
                case 15: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 16: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 13:
                    var table = new Hashtable();
                    for (int n = r.ReadInt32(); n > 0; n--)
                    {
                        table[Read(r)] = Read(r);
                    }
                    return table;
                default:
                    var array = Array.CreateInstance(Types[tag - 1].GetElementType(), r.ReadInt32());
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Read(r), i);
                    }
                    return array;
            }
        }
    }
}
