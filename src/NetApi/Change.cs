/*
 * One queued command: an action name, its serialized arguments and their type name, plus a command
 * id, server time and hash. Serialize and Deserialize handle these six values in one fixed order,
 * Int32, Int64, then four strings, so the two methods must always change together.
 */
using System;
using System.IO;
using Shared.Definitions.BinarySerialization;


namespace NetApi
{
    public class Change 
        : IBinarySerializable
    {
        /// <summary>
        /// Used by Deserialize, which fills every property from the stream.
        /// </summary>
        public Change()
        {
        }


        public Change(string action, bool cheat = false)
        {
            CmdId = 0;
            // Cheat changes get time 0. Other changes take the current estimated server time,
            // which BatchesManager later overwrites with the player's next command time.
            ServerTime = cheat ? 0 : Locator.Timer.ServerTime;
            Action = action;
            // Empty strings, not null, because BinaryWriter.Write(string) throws on null.
            Hash = string.Empty;
            ParamsType = string.Empty;
            ParamsData = string.Empty;
        }


        public int CmdId { get; set; }
        public long ServerTime { get; set; }
        public string Hash { get; set; }

        public string Action { get; private set; }
        public string ParamsType { get; private set; } 
        public string ParamsData { get; private set; }

        //-------------------------------------------------
        // Deserializes values on binary stream into fields
        public void Deserialize(BinaryReader br)
        {
            CmdId = br.ReadInt32();
            ServerTime = br.ReadInt64();
            Hash = br.ReadString();
            Action = br.ReadString();
            ParamsType = br.ReadString();
            ParamsData = br.ReadString();
        }


        // Serializes field values into binary stream
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(CmdId);
            bw.Write(ServerTime);
            bw.Write(Hash);
            bw.Write(Action);
            bw.Write(ParamsType);
            bw.Write(ParamsData);
        }


        public void SetParams(string type, string data)
        {
            ParamsType = type;
            ParamsData = data;
        }
    }
}
