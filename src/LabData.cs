/*
 * Scrambles byte arrays in place with repeating-key XOR plus byte swaps inside fixed-size groups.
 * Each Lock method has an UNLock twin that undoes the swaps first and then reapplies the same XOR,
 * which restores the input. Only the first _len bytes are touched. Shared static fields hold a
 * header string and a one-slot asset bundle array.
 */
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public static class LabData
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void PasswordLock(byte[] _data, int _len)
	{
		byte[] key = Encoding.ASCII.GetBytes("PLACEHOLD");
		int keyIndex = 0;
		for (int i = 0; i < _len; i++)
		{
			// Wraps the key position after 9 bytes, so data byte 9 reuses key byte 0.
			if (keyIndex >= 9)
			{
				keyIndex = 0;
			}
			_data[i] ^= key[keyIndex++];
		}
		// Swaps each adjacent pair; with _len 5, pairs (0,1) and (2,3) swap and byte 4 stays.
		for (int j = 0; j < _len - 1; j += 2)
		{
			byte b = _data[j];
			_data[j] = _data[j + 1];
			_data[j + 1] = b;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void PasswordUNLock(byte[] _data, int _len)
	{
		byte[] key = Encoding.ASCII.GetBytes("PLACEHOLD");
		// Swapping before XOR reverses PasswordLock's order, and since each step undoes itself,
		// the original bytes return.
		for (int i = 0; i < _len - 1; i += 2)
		{
			byte b = _data[i];
			_data[i] = _data[i + 1];
			_data[i + 1] = b;
		}
		int keyIndex = 0;
		for (int j = 0; j < _len; j++)
		{
			if (keyIndex >= 9)
			{
				keyIndex = 0;
			}
			_data[j] ^= key[keyIndex++];
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void BytesLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
	{
		int keyIndex = 0;
		for (int i = 0; i < _len; i++)
		{
			if (keyIndex >= _pwLen)
			{
				keyIndex = 0;
			}
			_data[i] ^= _pw[keyIndex++];
		}
		// Swaps the first and third byte of each full 3-byte group, leaving any trailing one or
		// two bytes in place.
		for (int j = 0; j < _len - 2; j += 3)
		{
			byte b = _data[j];
			_data[j] = _data[j + 2];
			_data[j + 2] = b;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void BytesUNLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
	{
		for (int i = 0; i < _len - 2; i += 3)
		{
			byte b = _data[i];
			_data[i] = _data[i + 2];
			_data[i + 2] = b;
		}
		int keyIndex = 0;
		for (int j = 0; j < _len; j++)
		{
			if (keyIndex >= _pwLen)
			{
				keyIndex = 0;
			}
			_data[j] ^= _pw[keyIndex++];
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void BytesLockAssets(byte[] _data, int _len, byte[] _pw, int _pwLen)
	{
		int keyIndex = 0;
		for (int i = 0; i < _len; i++)
		{
			if (keyIndex >= _pwLen)
			{
				keyIndex = 0;
			}
			// Only indices 3, 103, 203 and so on are XORed, each with the next key byte, so the
			// key advances once per hundred bytes.
			if (i % 100 == 3)
			{
				_data[i] ^= _pw[keyIndex++];
			}
		}
		for (int j = 0; j < _len - 2; j += 3)
		{
			byte b = _data[j];
			_data[j] = _data[j + 2];
			_data[j + 2] = b;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void BytesUNLockAssets(byte[] _data, int _len, byte[] _pw, int _pwLen)
	{
		for (int i = 0; i < _len - 2; i += 3)
		{
			byte b = _data[i];
			_data[i] = _data[i + 2];
			_data[i + 2] = b;
		}
		int keyIndex = 0;
		for (int j = 0; j < _len; j++)
		{
			if (keyIndex >= _pwLen)
			{
				keyIndex = 0;
			}
			if (j % 100 == 3)
			{
				_data[j] ^= _pw[keyIndex++];
			}
		}
	}

	public static string fileHead;

	public static AssetBundle[] labAssetBundles = new AssetBundle[1];
}
