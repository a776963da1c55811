/// <summary>
/// Two level kinds: normal, with value 0, and delay, with value 1.
/// </summary>
public enum LevelTypeEnum {
	normal,
	delay
}
