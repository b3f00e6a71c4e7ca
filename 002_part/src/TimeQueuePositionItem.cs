/// <summary>
/// An entry of OpponentScript's movement queue, which nothing fills yet.
/// </summary>
public class TimeQueuePositionItem {
}
