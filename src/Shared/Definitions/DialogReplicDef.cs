/*
 * One replica of a dialog, stored as four fields that Serialize writes and Deserialize reads in
 * the same order: Person, Position, Inverse, Replic.
 */
using System;
using System.IO;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
    public class DialogReplicDef : IBinarySerializable
    {
        public string Person;
        public string Position;
        public bool Inverse;
        public string Replic;

        /// <summary>
        /// Defaults are non-null strings, since BinaryWriter.Write throws on a null string.
        /// </summary>
        public DialogReplicDef()
        {
            Person = String.Empty;
            Position = "left";
            Inverse = false;
            Replic = String.Empty;
        }

        public void Deserialize(BinaryReader br)
        {
            Person = br.ReadString();
            Position = br.ReadString();
            Inverse = br.ReadBoolean();
            Replic = br.ReadString();
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(Person);
            bw.Write(Position);
            bw.Write(Inverse);
            bw.Write(Replic);
        }
    }
}
