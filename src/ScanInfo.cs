/*
 * What the last toy scan gave: whether it came with a gift.
 */
public class ScanInfo
{
	public bool hasGift;
}
