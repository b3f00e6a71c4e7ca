using UnityEngine;

/// <summary>
/// Tells the player how coins are earned; OK closes it.
/// </summary>
public class EarnWindow : BaseWindow{

	public EarnWindow(Rect rect, MenuScreen menuScreen)
		: base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		DrawMessage ("earn_coins", "earn_coins_msg");
	}
}
