/// <summary>
/// Equipment shop; only its type is used, by the equipment offer and the ad reward it starts.
/// </summary>
public class EquipmentsScreen : MenuScreen {
}
