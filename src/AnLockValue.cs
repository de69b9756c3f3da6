using System;

/// <summary>
/// Unlock prices of one character type, one per character.
/// </summary>
[Serializable]
public class AnLockValue
{
	public int[] values;
}
