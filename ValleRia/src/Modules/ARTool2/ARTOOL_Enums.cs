namespace ValleRia.Modules.ARTool2
{
	/// <summary>
	/// Per the comments, only NumSum columns get column totals.
	/// </summary>
	public enum FieldType
	{
		Text,    // ARTool-NoColSums (Text field OR Combo box)
		NumSum,  // ARTool-ColSums   (Number fields that get totals)
		NumVal,  // ARTool-Numeric   (Nonsummable number fields)
		Date,    // ARTool-Date      (Date fields - validate entry)
		Hidden
	}

	/// <summary>
	/// Explicit values keep these numbers fixed if members are reordered.
	/// </summary>
	public enum COLLECTION_LETTER_TYPE
	{
		LT_SendStmt = 0,
		LT_CollectLtr = 1,
	}
}
