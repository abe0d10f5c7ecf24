/// <summary>
/// Player's gender in the saved profile; only the unset value is used.
/// </summary>
public enum Gender {
	UNKNOWN
}
