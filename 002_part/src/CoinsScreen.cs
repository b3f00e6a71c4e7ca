using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// Gold shop, opened from the cart buttons: each gold pack of the store's catalogue with its gold and
/// its price, bought through the market. A completed purchase adds the pack's gold, saved.
/// </summary>
public class CoinsScreen : MenuScreen {

	private VirtualCurrencyPack[] packs = new InAppAssests().GetCurrencyPacks();

	// Subscribed once, so a purchase that completes after the shop was left still gives its gold.
	static CoinsScreen()
	{
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
	}

	private static void OnMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
	{
		VirtualCurrencyPack pack = (VirtualCurrencyPack)item;
		PreferencesManager.PlayerDefinition.gold += pack.CurrencyAmount;
		PreferencesManager.SavePlayerDefinition();
		InfinarioController.Instance.ReportBoughtVirtualItem(pack.ItemId, pack.CurrencyItemId, string.Empty);
	}

	protected override void LeftColumn()
	{
		GUILayout.Space(30f*ratio);
		foreach(VirtualCurrencyPack pack in packs)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(new GUIContent(" "+pack.CurrencyAmount, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(120f*ratio), GUILayout.Height(57f*ratio));
			GUILayout.Space(10f*ratio);
			if(GUILayout.Button("$"+((PurchaseWithMarket)pack.PurchaseType).MarketItem.Price, GUILayout.Width(130f*ratio), GUILayout.Height(57f*ratio)))
			{
				InfinarioController.Instance.ReportClickedVirtualItem(pack.ItemId, pack.CurrencyItemId, string.Empty);
				StoreInventory.BuyItem(pack.ItemId);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(10f*ratio);
		}
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
