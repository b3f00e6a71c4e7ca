using UnityEngine;

/// <summary>
/// Coin shop, opened from the cart buttons. Nothing is sold, so it only leads back.
/// </summary>
public class CoinsScreen : MenuScreen {

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
