using UnityEngine;

/// <summary>
/// Tells the player about the pro version, which has no daily match allowance; OK closes it.
/// </summary>
public class UpgradeProWindow : BaseWindow{

	public UpgradeProWindow(Rect rect)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		DrawMessage ("upgrade_pro", "upgrade_pro_msg");
	}
}
