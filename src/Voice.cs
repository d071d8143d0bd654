/// <summary>
/// Holds a shared static array of six voice name strings in a fixed order.
/// </summary>
public class Voice
{
	public static string[] voices = {"VoiceGood", "VoiceGreat", "VoiceExcellent", "VoiceAwesome", "VoiceExcellent", "VoiceMarvelous"};
}
