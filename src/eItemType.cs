/// <summary>The item kinds of the item sheet's itemType column.</summary>
public enum eItemType { Stance, Mystique, Artifact }
