using Soomla.Store;

/// <summary>
/// The store's catalogue for Soomla: the gold currency and the gold packs sold for money through the
/// market. Gold pays for recovery (2), a match reset (5) and the specials unlock (10); the packs give
/// 10 gold for 0.99, 30 for 1.99 and 100 for 4.99. No goods and no categories.
/// </summary>
public class InAppAssests : IStoreAssets {

	public const string GOLD_CURRENCY_ITEM_ID = "gold";

	public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency("Gold", "", GOLD_CURRENCY_ITEM_ID);

	public static VirtualCurrencyPack GOLD_PACK_10 = new VirtualCurrencyPack("10 gold", "", "gold_10", 10, GOLD_CURRENCY_ITEM_ID, new PurchaseWithMarket("gold_10", 0.99));
	public static VirtualCurrencyPack GOLD_PACK_30 = new VirtualCurrencyPack("30 gold", "", "gold_30", 30, GOLD_CURRENCY_ITEM_ID, new PurchaseWithMarket("gold_30", 1.99));
	public static VirtualCurrencyPack GOLD_PACK_100 = new VirtualCurrencyPack("100 gold", "", "gold_100", 100, GOLD_CURRENCY_ITEM_ID, new PurchaseWithMarket("gold_100", 4.99));

	public int GetVersion() {
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] { GOLD_CURRENCY };
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[0];
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] { GOLD_PACK_10, GOLD_PACK_30, GOLD_PACK_100 };
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[0];
	}
}
