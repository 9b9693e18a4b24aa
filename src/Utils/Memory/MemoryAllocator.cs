/*
 * Allocates memoryBytes rounded up to whole 1024-byte arrays (2500 bytes gives 3 blocks), then
 * drops every reference so all of them become garbage.
 */
using System;

namespace Utils.Memory
{
	public static class MemoryAllocator
	{
		public static void Preallocate(int memoryBytes)
		{
			int blockSizeBytes = 1024;
			int numBlocks = (int) Math.Ceiling((float)memoryBytes / (float)blockSizeBytes);
			
			object[] buffer = new object[numBlocks];
			
			for (int i = 0; i < numBlocks; i++)
			{
				buffer[i] = new byte[blockSizeBytes];
			}
			
			buffer = null;
		}
	}
}
