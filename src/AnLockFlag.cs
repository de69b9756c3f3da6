using System;

/// <summary>
/// Unlock flags of one character type, one per character.
/// </summary>
[Serializable]
public class AnLockFlag
{
	public bool[] flags;
}
