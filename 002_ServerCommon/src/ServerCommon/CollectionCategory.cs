namespace ServerCommon
{
	// Callers only cast the loaded number to it; no member is named.
	public enum CollectionCategory
	{
	}
}
