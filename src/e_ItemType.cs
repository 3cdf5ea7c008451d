/// <summary>Fly-in ids of item effects; the value is the VoiceSkill number (0 = no voice).</summary>
public enum e_ItemType { Recovery }
