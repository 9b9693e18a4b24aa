/*
 * Holds the ordered list of queued Change records and stores it in a binary stream. The layout is
 * a version string, then an Int32 count, then each change's own fields. Deserialize reads the same
 * layout back and throws on any other version string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Shared.Definitions.BinarySerialization;

namespace NetApi.Batches
{
    public class Changes
        : IBinarySerializable
    {
        /// <summary>
        /// Serialize writes this first, and Deserialize throws if the stored value differs.
        /// Changing it makes files saved earlier unreadable; BatchesManager then deletes them.
        /// </summary>
        private const string CHANGES_VERSION = "ChangesVersion = 1.0";
		protected List<Change> changeList;


        //-----------------------------------------------
        public Changes()
		{
			changeList = new List<Change>();
		}

        //-----------------------------------------------
        public void Add(Change change)
        {
			changeList.Add(change);
        }


	    public Change[] ToArray()
	    {
		    return changeList.ToArray();
	    }


	    public void Remove(Change change)
	    {
		    // List.Remove drops only the first matching entry and does nothing if the change is
		    // absent.
		    changeList.Remove(change);
	    }


	    public bool HasChanges
	    {
			get
			{
				return changeList != null && changeList.Count > 0;
			}
	    }


		public int Count
		{
			get
			{
				return changeList.Count;
			}
		}


        //-----------------------------------------------
        public void Clear()
        {
			changeList.Clear();
        }


        //-------------------------------------------------
        // Deserializes values on binary stream into fields
        public void Deserialize(BinaryReader br)
        {
            string version = br.ReadString();
            if (version != CHANGES_VERSION)
                throw new Exception("Different changes format");

			int cnt = br.ReadInt32();
			// The stored count sizes the list, and entries are read back in the order Serialize
			// wrote them.
			changeList = new List<Change>(cnt);
			for (int i = 0; i < cnt; ++i)
			{
				Change change = new Change();
				change.Deserialize(br);
				changeList.Add(change);
			}

        }


        // Serializes field values into binary stream
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(CHANGES_VERSION);

			bw.Write(changeList.Count);
			changeList.ForEach(x => x.Serialize(bw));
        }
    }
}
