using System;

/// <summary>
/// Character atlases of one type, one per character.
/// </summary>
[Serializable]
public class Atlass
{
	public UIAtlas[] atlas;
}
