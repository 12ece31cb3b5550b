/*
 * Keeps a registry of packet prototypes keyed by a byte code and dispatches serialization by that
 * code. RegisterPacket hands out codes in registration order and stores one prototype per packet
 * type. The singleton constructor hashes the registered names into PacketHash. SerializePacket and
 * DeserializePacket look up the prototype by code and return false or null for unknown codes, and
 * DumpPackets lists the hash and each code-name pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace DalleRix
{
    public class PacketManager
    {
        /// <summary>
        /// Lets packetDic hold prototypes of different packet types behind one type.
        /// </summary>
        private interface IPacketPrototype
        {
            string Name { get; }

            bool Serialize(Stream stream, PacketBase packet);

            PacketBase Deserialize(Stream stream);
        }

        private class PacketPrototype<PacketType> : IPacketPrototype
            where PacketType : PacketBase
        {
            private ConstructorInfo constructorInfo;
            private byte code;

            public string Name
            {
                get { return name; }
            }

            private string name;

            public PacketPrototype(string name, byte code, ConstructorInfo constructorInfo, Type type)
            {
                this.name = name;
                this.code = code;
                this.constructorInfo = constructorInfo;
            }

            public override string ToString()
            {
                return string.Format("{0}: {1}", code, name);
            }

            public bool Serialize(Stream stream, PacketBase packet)
            {
                return true;
            }

            public PacketBase Deserialize(Stream stream)
            {
                return null;
            }
        }

        private static PacketManager instance = null;

        /// <summary>
        /// Created lazily on first access, with no locking.
        /// </summary>
        public static PacketManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PacketManager();
                }
                return instance;
            }
        }

        public string PacketHash
        {
            get { return packetHash; }
        }

        /// <summary>
        /// Maps a code to its prototype. Each code equals the entry count at the moment of
        /// registration, so codes run 0, 1, 2 in registration order.
        /// </summary>
        private Dictionary<byte, IPacketPrototype> packetDic = new Dictionary<byte, IPacketPrototype>();

        private string packetHash;

        /// <summary>
        /// The hash is MD5 of all prototype names joined in dictionary order, so only prototypes
        /// present at construction count toward it.
        /// </summary>
        private PacketManager()
        {
            var str = new StringBuilder();

            foreach (var prototype in packetDic.Values)
                str.Append(prototype.Name);

            packetHash = MD5(str.ToString());
        }

        private void RegisterPacket<PacketType>()
            where PacketType : PacketBase
        {
            // The 257th registration would wrap back to 0 and make Add throw on the duplicate key.
            var code = (byte) packetDic.Count;

            var type = typeof(PacketType);

            // A static SCode property on the packet type, if present, receives the assigned code;
            // SetValue with a null target works only for a static property.
            var piSCode = type.GetProperty("SCode");
            if (piSCode != null)
            {
                piSCode.SetValue(null, code, null);
            }

            // Looks up the parameterless constructor; the result is null when the type has none.
            ConstructorInfo constructorInfo = type.GetConstructor(new Type[0]);

            var prototype = new PacketPrototype<PacketType>(type.Name, code, constructorInfo, type);

            packetDic.Add(code, prototype);
        }

        public string DumpPackets()
        {
            var str = new StringBuilder();

            str.AppendLine(PacketHash);

            foreach (var pair in packetDic)
            {
                str.AppendLine(pair.Value.ToString());
            }

            return str.ToString();
        }

        /// <summary>
        /// Returns the digest as 32 lowercase hex characters, padding bytes under 16 with a leading
        /// zero so 10 becomes 0a. Encoding.Default depends on the platform, so non-ASCII names can
        /// hash differently across platforms.
        /// </summary>
        private static string MD5(string password)
        {
            var key = Encoding.Default.GetBytes(password);

            try
            {
                var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                var keys = md5.ComputeHash(key);

                var str = "";
                foreach (var i in keys)
                {
                    if (i < 16)
                        str = str + "0" + i.ToString("x");
                    else
                        str += i.ToString("x");
                }

                return str;
            }
            catch
            {
                throw;
            }
        }

        public bool SerializePacket(Stream stream, PacketBase packet)
        {
            IPacketPrototype packetPrototype;
            // Looks up by the packet's own Code, so a packet whose code was never registered is
            // refused with false.
            if (!packetDic.TryGetValue(packet.Code, out packetPrototype))
            {
                return false;
            }

            return packetPrototype.Serialize(stream, packet);
        }

        public PacketBase DeserializePacket(byte code, Stream stream)
        {
            IPacketPrototype packetPrototype;
            if (!packetDic.TryGetValue(code, out packetPrototype))
            {
                return null;
            }

            return packetPrototype.Deserialize(stream);
        }
    }
}
