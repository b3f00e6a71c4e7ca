/// <summary>
/// A piece of equipment. type is 0 for a hat, 1 for gloves, 2 for shorts and 3 for boots;
/// skillImprovedAmount is what gloves add to each hit.
/// </summary>
public class GLEquipment {

	public int id;
	public int type;
	public float skillImprovedAmount;

	public GLEquipment(int id, int type, float skillImprovedAmount) {
		this.id = id;
		this.type = type;
		this.skillImprovedAmount = skillImprovedAmount;
	}
}
