/// <summary>
/// Settings kept beside the player data. RoomCreateLimit is the highest ping, in milliseconds, at
/// which a match still creates its own room.
/// </summary>
public class Conf {

	public int RoomCreateLimit = 300;
}
