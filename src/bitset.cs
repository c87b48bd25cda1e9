using System;
using UnityEngine;

/// <summary>
/// Packs several small unsigned fields into one 32-bit word by start bit and width.
/// </summary>
public class bitset
{
	private static int kiMaxBits = 32;
	private uint m_uiDataBits;

	public bitset()
	{
	}

	void Bitset()
	{
		m_uiDataBits = 0;
	}

	public uint GetRawData()
	{
		return m_uiDataBits;
	}

	public void SetRawData(uint uiData)
	{
		m_uiDataBits = uiData;
	}

	public void SetBits(uint uiValue, Int32 iStartBit, Int32 iNumBits)
	{
		// check validity of data
		if ((iStartBit + iNumBits) > kiMaxBits)
		{
			Debug.Log("Bitset.SetBits() : Error, beyond bitset bounds.");
			return;
		}

		// Rejects values wider than the field; for example, 4 bits hold at most 15, so 16 is
		// refused and the stored bits stay unchanged.
		if (uiValue >= (1UL << iNumBits))
		{
			Debug.Log("Bitset.SetBits() : Error, value cannot be stored in given number of bits.");
			return;
		}

		// Builds a run of iNumBits ones, for example 3 bits gives 0b111, which is then shifted to
		// the field's position.
		uint tempValue = (uint)((1UL << iNumBits) - 1); // gives value with explicit bits set for input value
		tempValue <<= iStartBit; // shift these into correct location

		// clean bitset first (clear data that we are to write into)
		uint mask = ~tempValue;
		// The old field bits are cleared before OR-ing, otherwise bits set by an earlier value
		// would remain.
		m_uiDataBits &= mask;

		// then set the bits
		uiValue <<= iStartBit;
		m_uiDataBits |= uiValue;
	}

	public uint GetBits(int iStartBit, int iNumBits)
	{
		uint returnValue = 0;

		// check validity of data
		if ((iStartBit + iNumBits) > kiMaxBits)
		{
			Debug.Log("Bitset.GetBits() : Error, beyond bitset bounds.");
			return returnValue;
		}

		returnValue = m_uiDataBits >> iStartBit;

		// Mask of iNumBits ones after shifting, so a field at bits 4..7 of 0xAB returns 0xA.
		uint mask = (uint)((1UL << iNumBits) - 1);

		returnValue &= mask;

		return returnValue;
	}
}
