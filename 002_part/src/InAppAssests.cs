/// <summary>
/// The store's catalogue for Soomla. The game sells nothing yet, so it lists no items.
/// </summary>
public class InAppAssests : Soomla.Store.IStoreAssets {
}
